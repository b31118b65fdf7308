/*
 * Shows one of three tiers of particle emitters (minimal, low, high), chosen from the global
 * graphics quality and an LOD level that it reads from a listener transform's Body, BodyStringRef
 * or MultiBody component. Awake records facts about the GameObject: whether it has a collider, a
 * SelfDestruct component, children and an enabled particle renderer. Those facts later decide
 * whether the children are switched by trigger contact with the object tagged MainCamera or by the
 * visibility callbacks. Start makes the first tier choice, and Update re-reads the level and
 * copies the static GlobalEnable switch. Expire fades out the emitters and removes the component.
 */
using System.Linq;
using UnityEngine;

[AddComponentMenu("+LOD/ParticleShuriken")]
public class ParticleLODShuriken : MonoBehaviour
{
	public Transform m_LodListener;
	public ParticleSystem[] m_emittersMinimal;
	public ParticleSystem[] m_emittersLow;
	public ParticleSystem[] m_emittersHigh;
	public bool m_oneShot = true;
	private bool m_particlesEnabled = true;

	private bool m_HasCollider = false;
	private bool m_IfSelfDest = false;
	private bool m_childCount = false;
	private bool m_rendererOn = false;

	/// <summary>
	/// Shared by every instance. Update copies it into m_particlesEnabled, which only gates
	/// switching children on; switching them off is never blocked by it.
	/// </summary>
	private static bool m_globalEnable = true;
	public static bool GlobalEnable
	{
		get { return m_globalEnable; }
		set { m_globalEnable = value; }
	}

	/// <summary>
	/// Stays 0 until LODSwitcher finds a listener component. A level of 1 or lower allows the high
	/// tier and 2 or lower allows the low tier, subject to quality.
	/// </summary>
	public int InheritedLODLevel { get; set; }

	/// <summary>
	/// Detaching each emitter first lets its 5 second delayed destroy go ahead even if this
	/// hierarchy is removed sooner. Only this component is destroyed, not its GameObject.
	/// </summary>
	public void Expire()
	{
		ParticleSystem[] emitters = GetEmitters();
		foreach (var emitter in emitters)
		{
			if (emitter == null)
				continue;
			
			emitter.transform.parent = null;
			emitter.enableEmission = false;
			emitter.GetComponent<Renderer>().enabled = false;
			Destroy(emitter.gameObject, 5f);
		}
		Destroy(this);
	}

	private void HideEmitters(ParticleSystem[] emitters)
	{
		// Null entries are skipped, so arrays may have empty slots. Hidden emitters stop emitting
		// and lose their renderer, but keep playOnAwake set.
		for (int i = 0; i <= emitters.Length - 1; ++i)
		{
			if (emitters[i] != null)
			{
				emitters[i].GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
				emitters[i].GetComponent<Renderer>().receiveShadows = false;
				emitters[i].enableEmission = false;
				emitters[i].GetComponent<Renderer>().enabled = false;
				emitters[i].playOnAwake = true;
			}
		}
	}

	private void ShowEmitters(ParticleSystem[] emitters)
	{
		for (int i = 0; i <= emitters.Length - 1; ++i)
		{
			if (emitters[i] != null)
			{
				emitters[i].GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
				emitters[i].GetComponent<Renderer>().receiveShadows = false;
				emitters[i].enableEmission = true;
				emitters[i].GetComponent<Renderer>().enabled = true;
				// Shown emitters start by themselves on reactivation too; emission alone decides
				// what is seen.
				emitters[i].playOnAwake = true;
			}
		}
	}

	public void DoLOD()
	{
		// Worked cases: High quality with level 1 shows the high tier; High quality with level 2
		// falls through to the low tier; quality below Low, or any level of 3 or more, shows the
		// minimal tier. Each branch hides the two other tiers before it shows its own, so an
		// emitter listed in two arrays ends up shown.
		if (Game.GraphicsQuality >= GraphicsQuality.High && InheritedLODLevel <= 1)
		{
			HideEmitters(m_emittersMinimal);
			HideEmitters(m_emittersLow);
			ShowEmitters(m_emittersHigh);
		}
		else if (Game.GraphicsQuality >= GraphicsQuality.Low && InheritedLODLevel <= 2)
		{
			HideEmitters(m_emittersHigh);
			HideEmitters(m_emittersMinimal);
			ShowEmitters(m_emittersLow);
		}
		else
		{
			HideEmitters(m_emittersHigh);
			HideEmitters(m_emittersLow);
			ShowEmitters(m_emittersMinimal);
		}
	}

	public void Start()
	{
		// At this point InheritedLODLevel is still 0 unless it was set from outside, so the first
		// choice depends on quality alone.
		DoLOD();
	}

	public void Awake()
	{
		// With no listener assigned, the LOD level is read from components on this same
		// GameObject.
		if (m_LodListener == null)
		{
			m_LodListener = gameObject.transform;
		}

		ParticleSystem particleSystem = gameObject.GetComponent<ParticleSystem>();
		if (particleSystem != null && particleSystem.GetComponent<Renderer>().enabled)
		{
			m_rendererOn = true;
		}
		
		// A disabled MonoBehaviour gets no Start or Update, so an object that is not one-shot
		// never switches LOD on its own.
		if(!m_oneShot) enabled = false;
		
		if (gameObject.GetComponent<Collider>())
		{
			m_HasCollider = true;
		}
		
		if (gameObject.GetComponent<SelfDestruct>())
		{
			m_IfSelfDest = true;
		}
		
		if (gameObject.transform.childCount > 0)
		{
			m_childCount = true;
		}

		// When the object has children, its own ParticleSystem is removed. A MeshRenderer is added
		// when there is no collider and no renderer yet, because OnBecameVisible and
		// OnBecameInvisible need a renderer on this GameObject to be called.
		if (m_childCount && particleSystem != null)
		{
			Destroy(particleSystem);
			if (m_rendererOn || !m_IfSelfDest)
			{
				var meshRenderer = gameObject.GetComponent<MeshRenderer>();
				if (!m_HasCollider && meshRenderer == null)
				{
					meshRenderer = gameObject.AddComponent<MeshRenderer>();
					meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
					meshRenderer.receiveShadows = false;
				}
			}
		}

		// Objects with a collider start with their children inactive and rely on the camera
		// trigger callbacks to switch them on and off.
		if (m_HasCollider) SetChildrenActive(false);
	}
	
	/// <summary>
	/// Checks Body, then BodyStringRef, then MultiBody, and the first one found wins. If none is
	/// found, nothing changes. When one is found, DoLOD reruns every frame even if the level is
	/// unchanged.
	/// </summary>
	private void LODSwitcher()
	{
		if (m_LodListener.GetComponent<Body>() != null)
		{
			InheritedLODLevel = m_LodListener.GetComponent<Body>().Level;
			DoLOD();
		}
		else if (m_LodListener.GetComponent<BodyStringRef>() != null)
		{
			InheritedLODLevel = m_LodListener.GetComponent<BodyStringRef>().Level;
			DoLOD();
		}
		else if (m_LodListener.GetComponent<MultiBody>() != null)
		{
			InheritedLODLevel = m_LodListener.GetComponent<MultiBody>().Level;
			DoLOD();
		}
	}

	public void Update()
	{
		LODSwitcher();

		if (m_particlesEnabled != m_globalEnable)
		{
			m_particlesEnabled = m_globalEnable;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// Only entering is gated by the global switch; OnTriggerExit switches the children off in
		// any case.
		if(! m_particlesEnabled) return;
		
		if (other.gameObject.tag == "MainCamera")
		{
			SetChildrenActive(true);
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "MainCamera")
		{
			SetChildrenActive(false);
		}
	}

	public ParticleSystem[] GetEmitters()
	{
		// Order is high, then low, then minimal; duplicates across the arrays are kept.
		return m_emittersHigh.Concat(m_emittersLow).Concat(m_emittersMinimal).ToArray();
	}

	public void OnBecameVisible()
	{
		// Visibility switching applies only to objects without SelfDestruct, with children and
		// without a collider; collider objects use the triggers instead.
		if(m_IfSelfDest) return;
		if(! m_particlesEnabled) return;
		if(! m_childCount) return;
		if(m_HasCollider) return;
		SetChildrenActive(true);
	}
	
	public void OnBecameInvisible()
	{
		if (m_IfSelfDest) return;
		// Skips the change when the object is already inactive in the hierarchy.
		if (!gameObject.activeInHierarchy) return;
		if(! m_childCount) return;
		if(m_HasCollider) return;
		SetChildrenActive(false);
	}

	void SetChildrenActive(bool active)
	{
		// Affects direct children only; deeper descendants follow through their parents' active
		// state.
		foreach(Transform child in transform)
			child.gameObject.SetActive(active);
	}
}
