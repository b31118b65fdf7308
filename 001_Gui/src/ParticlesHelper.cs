/*
 * Delays, pre-warms and time-limits a legacy ParticleEmitter on the same object. The state runs
 * Waiting, then Emitting, then Finished. With a delay, the emitter and its renderer stay off until
 * the delay passes. BeginEmit turns them on and simulates ahead, and after maxEmitTime EndEmit
 * turns emission off.
 */
using UnityEngine;

public class ParticlesHelper : MonoBehaviour
{
    public float emitStartDelay;
    public float preSimulateTime;
    public float maxEmitTime;
    EmitState state;
    float stateTimer;

    void Start()
    {
        if (emitStartDelay > 0)
        {
            stateTimer = 0;
            GetComponent<ParticleEmitter>().GetComponent<Renderer>().enabled = false;
            GetComponent<ParticleEmitter>().enabled = false;
            state = EmitState.Waiting;
        }
        else
        {
            BeginEmit();
        }
    }

    void BeginEmit()
    {
        GetComponent<ParticleEmitter>().enabled = true;
        GetComponent<ParticleEmitter>().GetComponent<Renderer>().enabled = true;

        if (preSimulateTime > 0)
        {
            // Steps in whole seconds plus the remainder; for example, 2.5 runs Simulate(1) twice,
            // then Simulate(0.5).
            int num = Mathf.FloorToInt(preSimulateTime);
            for (int i = 0; i < num; i++)
            {
                GetComponent<ParticleEmitter>().Simulate(1);
            }
            GetComponent<ParticleEmitter>().Simulate(Mathf.Repeat(preSimulateTime, 1));
        }
        stateTimer = 0;
        state = EmitState.Emitting;
    }

    void EndEmit()
    {
        GetComponent<ParticleEmitter>().emit = false;
        state = EmitState.Finished;
    }

    void Update()
    {
        switch (state)
        {
            case EmitState.Waiting:
                stateTimer += Time.deltaTime;
                if (stateTimer >= emitStartDelay)
                {
                    BeginEmit();
                }
                break;

            case EmitState.Emitting:
                stateTimer += Time.deltaTime;
                // A maxEmitTime of zero ends emission on the first Emitting frame.
                if (stateTimer >= maxEmitTime)
                {
                    EndEmit();
                }
                break;
        }
    }

    enum EmitState
    {
        Waiting,
        Emitting,
        Finished
    }
}
