/*
 * Animates a model warping in or out. Play records the model's local position, sets its scale to
 * zero or one, and starts a coroutine. After StartDelay, that coroutine scales the model over 0.15
 * s of real time while pushing it forward or backward along its facing. Each step resets the model
 * to the saved local position before adding the accumulated offset. At the end, the model rests at
 * that position with scale zero or one.
 */
using System.Collections;
using UnityEngine;

public class FtlModelWarpEffect : MonoBehaviour
  {
  public enum FtlModelWarpEffectType
    {
    WarpIn,
    WarpOut
    }

  public Transform _modelToWarp;
  public FtlModelWarpEffectType EffectType;
  public float StartDelay = 0.5f;
  public float WarpShifting = 1200;
  public bool DebugPlayOnEnable { get; set; }
  private Vector3 svLocalPos;
	
    
  void OnEnable()
    {
    if(DebugPlayOnEnable)
      {
      Debug.LogWarning("FtlModelWarpEffect: DebugPlay + " + gameObject);
    
      if (_modelToWarp != null)
        {
        Play(_modelToWarp);
        }
      }
    }

  public void SetModelToWarp(Transform model)
    {
    this._modelToWarp = model;
    // The saved local position is the base that each frame's offset is added to, and the place
    // where the model is left at the end.
    this.svLocalPos = model.localPosition;
    }

  Transform ModelToWarp
    {
    get
      {
      return this._modelToWarp;
      }
    }

  public void Play(Transform modelToWarp)
    {
    SetModelToWarp(modelToWarp);

    switch (EffectType)
      {
      case FtlModelWarpEffectType.WarpIn:
        _modelToWarp.localScale = Vector3.zero;
        StartCoroutine(GrowAndMove());
        break;
      case FtlModelWarpEffectType.WarpOut:
        _modelToWarp.localScale = Vector3.one;
        StartCoroutine(ShrinkAndMove());
        break;
      }
    }
  #region FtlEffectWarpIn/Out
  IEnumerator ShrinkAndMove(float shrinkTime = 0.15f)
    {
    yield return new WaitForSeconds(StartDelay);
    // Acceleration is half of WarpShifting divided by time squared. With 1200 and 0.15 s, it is
    // 600 / 0.0225, about 26667.
    float acceleration = (WarpShifting / 2) / (shrinkTime * shrinkTime);
    float startTime = Time.realtimeSinceStartup;
    float endTime = Time.realtimeSinceStartup + shrinkTime;
    Vector3 deltaPos = Vector3.zero;
    while (Time.realtimeSinceStartup < endTime)
      {
      if (this.ModelToWarp == null)
        {
        // While the model is missing, the loop just waits until the time runs out.
        yield return 0;
        }
      else
        {

        // Stops early if the component is disabled, leaving the model at its partial scale and
        // offset.
        if (this.isActiveAndEnabled == false)
          {
          yield break;
          }
        float progress01 = (Time.realtimeSinceStartup - startTime) / (endTime - startTime);
        float scale = 1.0f - progress01;
        this.ModelToWarp.localScale = Vector3.one * scale;
        // The increment is weighted by the cosine of progress times about pi. The offset therefore
        // grows during the first half of the time and shrinks back during the second half.
        deltaPos += this.ModelToWarp.rotation * Vector3.forward * (acceleration * Time.deltaTime * 0.5f * Mathf.Cos(progress01 * 3.14f));
        this.ModelToWarp.localPosition = svLocalPos;
        this.ModelToWarp.position += deltaPos;
        yield return 0;
        }
      }
    if (this.ModelToWarp != null)
      {
      this.ModelToWarp.localScale = Vector3.zero;
      this.ModelToWarp.localPosition = svLocalPos;
      }


    }

  IEnumerator GrowAndMove(float growTime = 0.15f)
    {
    yield return new WaitForSeconds(StartDelay);
    float acceleration = (WarpShifting / 2) / (growTime * growTime);
    float startTime = Time.realtimeSinceStartup;
    float endTime = Time.realtimeSinceStartup + growTime;
    Vector3 deltaPos = Vector3.zero;
    while (Time.realtimeSinceStartup < endTime)
      {
      if (this.isActiveAndEnabled == false)
        {
        yield break;
        }
      float progress01 = (Time.realtimeSinceStartup - startTime) / (endTime - startTime);
      float scale = progress01;
      if (this.ModelToWarp != null)
        {
        this.ModelToWarp.localScale = Vector3.one * scale;
        deltaPos += this.ModelToWarp.rotation * Vector3.back * (acceleration * Time.deltaTime * 0.5f * Mathf.Cos(progress01 * 3.14f));
        this.ModelToWarp.localPosition = svLocalPos;
        this.ModelToWarp.position += deltaPos;
        }

      yield return 0;

      }
    if (this.ModelToWarp != null)
      {
      this.ModelToWarp.localScale = Vector3.one;
      this.ModelToWarp.localPosition = svLocalPos;
      }
    }
  #endregion



  }
