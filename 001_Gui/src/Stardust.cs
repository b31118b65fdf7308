/*
 * Drives a speed-dependent star-dust particle effect around the player ship. On the first Update
 * outside the editor level, Initialize instantiates the dust prefab, tints it with the level's
 * dust colour and looks for an optional "starDustFast" child system. Each frame the normal system
 * plays at or above m_dustTriggerSpeed, and the fast one plays at or above a threshold read lazily
 * from the camera card. The object is then placed m_cameraOffset ahead of this transform along the
 * ship's velocity, and its emission is scaled by speed.
 */
using UnityEngine;

public class Stardust : MonoBehaviour {
	public GameObject m_starDustPrefab = null;
	
	public float m_fastDustBase = 70f; 
	public float m_cameraOffset = 100f;
	public float m_dustTriggerSpeed = 5f;

	private GameObject			m_starDustObj = null;
	private ParticleSystem		m_starDustPS = null;
	private ParticleSystem		m_starDustFastPS = null;
	private PlayerShip			m_player = null;
	private float?				m_fastDustTriggerSpeed = null;
	public bool					initialized = false;

	public PlayerShip Player {
		get {
			// Looked up on first access and cached; while the level returns null, the lookup
			// repeats on every access.
			return m_player ?? (m_player = SpaceLevel.GetLevel().GetPlayerShip());
		}
	}

	/// <summary>
	/// Wraps the component's enabled flag and mirrors it onto the spawned dust object.
	/// </summary>
	public bool Rendered {
		get {
			return enabled;
		}
		set {
			enabled = value;
			if (m_starDustObj != null) {
				m_starDustObj.SetActive(enabled);
			}
		}
	}

	public void Initialize(Color color) {
		if (m_starDustPrefab!=null) {
			m_starDustObj = Instantiate(m_starDustPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			m_starDustPS = m_starDustObj.GetComponent<ParticleSystem>();
			m_starDustPS.Stop();
			// Multiplies the prefab's start colour by the tint, component by component.
			m_starDustPS.startColor *= color;
			GameObject fastDust = HelperUtil.FindGameObjectInChildren(m_starDustObj, "starDustFast");
			if (null != fastDust) {
				m_starDustFastPS = fastDust.GetComponent<ParticleSystem>();
				m_starDustFastPS.Stop();
			}
		}
		initialized = true;
	}

	void Update() {
		if (SectorEditorHelper.IsEditorLevel()) {
			return;
		}

		if (!initialized) {
			Initialize (SpaceLevel.GetLevel().Card.DustColor);
		}

		m_starDustObj.SetActive(enabled);

		if (m_starDustPrefab == null) {
			Debug.LogError("StarDust prefab null.");
			return;
		}


		if (null == Player) {
			return;
		}

		//stop all effect on dead
		if (m_player.Dead) {
			if (m_starDustFastPS.isPlaying) {
				m_starDustFastPS.Stop();
			}
			if (m_starDustPS.isPlaying) {
				m_starDustPS.Stop();
			}
		}

		//calculated here, because on awake m_player.CameraCard.IsLoaded
		//is false, thus can't read it's SoftTrembleSpeed
		if (!m_fastDustTriggerSpeed.HasValue && m_player.IsLoaded && m_player.CameraCard.IsLoaded) {
			// Set once, after the ship and camera card are loaded; the threshold is never below
			// m_fastDustBase (70 by default), even when SoftTrembleSpeed is lower.
			m_fastDustTriggerSpeed = Mathf.Max(m_player.CameraCard.SoftTrembleSpeed, m_fastDustBase);
		}

		if (m_player.MovementController.CurrentSpeed >= m_dustTriggerSpeed) {
			if (!m_starDustPS.isPlaying) {
				m_starDustPS.Play();
			}
		}
		else {
			if (m_starDustPS.isPlaying) {
				m_starDustPS.Stop();
			}
		}

		// While the threshold is still unset, this falls to the else branch and keeps fast dust
		// stopped.
		if (m_fastDustTriggerSpeed != null && m_player.MovementController.CurrentSpeed >= m_fastDustTriggerSpeed) {
			if (!m_starDustFastPS.isPlaying) {
				m_starDustFastPS.Play();
			}
		}
		else {
			if (m_starDustFastPS.isPlaying) {
				m_starDustFastPS.Stop();
			}
		}
		
		UpdatePosition(m_player);
		UpdateVFX ();
	}

	private void UpdatePosition(PlayerShip player) {
		if (player!=null && null!=m_starDustObj) {
			MovementFrame frame = player.MovementController.GetTickFrame(Tick.Current);
			Vector3 target = frame.linearSpeed.normalized;
			// A stationary ship has no direction, so the dust keeps its last placement.
			if (target == Vector3.zero) {
				return;
			}
			m_starDustObj.transform.position = transform.position + target*m_cameraOffset;
			m_starDustObj.transform.rotation = Quaternion.LookRotation(target);
		}
	}

	private void UpdateVFX() {
		if (null!=m_starDustPS && m_player!=null) {
			// Emission scales with speed: at speed 50, adjust is 5, which gives start speed 125,
			// lifetime 1 and rate 100.
			float adjust = m_player.MovementController.CurrentSpeed*0.1f;
			if (m_starDustPS.isPlaying) {
				m_starDustPS.startSpeed = m_player.MovementController.CurrentSpeed*2.5f;
				m_starDustPS.startLifetime = 5.0f/adjust;
				m_starDustPS.emissionRate = 20.0f*adjust;
			}
			if (null!=m_starDustFastPS && m_starDustFastPS.isPlaying) {
				m_starDustFastPS.startSpeed = m_player.MovementController.CurrentSpeed*3.5f;
			}
		}
	}
}
