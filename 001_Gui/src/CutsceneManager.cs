/*
 * Plays queued cutscene requests one at a time on a lazily created singleton GameObject.
 * EnqueueCutscene queues a request and starts it if nothing is playing. PlayNext dequeues the
 * request, TryCreateCutscene adds the matching CutsceneSequenceBase component, and the sequence
 * gets CutsceneFinishProcedure as its finish callback. That callback destroys the finished
 * component and either plays the next request or, once the queue is empty, reports to
 * StoryProtocol, sends the music-mute message with false and hides the skip menu. Failed requests
 * are passed over through Skip, which re-enters PlayNext.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CutsceneManager : MonoBehaviour
{
    /// <summary>
    /// The sequence component that is running now; null means nothing is playing, which is what
    /// IsCutscenePlayed checks.
    /// </summary>
    private CutsceneSequenceBase currentCutscene;
    /// <summary>
    /// The GameObject that every sequence component is added to; it is set only when the instance
    /// is created through Instance.
    /// </summary>
    private GameObject cutsceneManagerObject;
    private Queue<CutscenePlayRequestData> cutsceneQueue;
    private CutsceneSkipMenu cutsceneSkipMenu;
    /// <summary>
    /// Holds at most one music object handed over through KeepMusicAlive, kept as a child of this
    /// manager.
    /// </summary>
    private GameObject savedMusicPlayingObject;

    private static CutsceneManager instance;

    public delegate void OnFinishCutsceneDelegate();

    public static CutsceneManager Instance
    {
        get
        {
            if (instance == null)
            {
                // Created on first access; AddComponent runs Awake at once, so the queue exists
                // before the instance is returned.
                GameObject obj = new GameObject("CutsceneManager");
                instance = obj.AddComponent<CutsceneManager>();
                instance.cutsceneManagerObject = obj;
            }
            return instance;
        }
    }

    public void Awake()
    {
        cutsceneQueue = new Queue<CutscenePlayRequestData>();
    }

    public static bool IsCutscenePlayed
    {
        get
        {
            return Instance.currentCutscene != null; ;
        }
    }

    public static CutsceneSequenceBase GetCurrentCutscene()
    {
        return Instance.currentCutscene;
    }

    // This method is called as the OnFinishCutsceneDelegate from a cutscene!
    public void CutsceneFinishProcedure()
    {
        // StoryProtocol hears CutsceneFinished once per drained queue, not once per cutscene: with
        // two queued requests, only the finish of the second one reports.
        if (cutsceneQueue.Count == 0)
        {
            StoryProtocol.GetProtocol().CutsceneFinished();
        }
        
        // The component is removed at once, so the leftover check in PlayNext finds no sequence on
        // the object.
        DestroyImmediate(currentCutscene, false);
        currentCutscene = null;

        if (cutsceneQueue.Count > 0) //Are there more requests to be played?
        {
            PlayNext();
        }
        else
        {
            AllCutscenesFinishedProcedure();
        }
    }

    public void AllCutscenesFinishedProcedure()
    {
        FacadeFactory.GetInstance().SendMessage(Message.CutsceneMuteGameMusic, false);
        HideSkipMenu();
    }

    public void EnqueueCutscene(CutscenePlayRequestData cutscenePlayRequestData)
    {
        // If a cutscene is already running, the request waits; CutsceneFinishProcedure dequeues it
        // later.
        cutsceneQueue.Enqueue(cutscenePlayRequestData);
        Play();
    }

    private void Play()
    {
        if (!IsCutscenePlayed)
        {
            PlayNext();
        }
    }

    private void Skip()
    {
        // PlayNext calls this after a failed request. With nothing playing, it only calls Play,
        // which moves on to the next queued request.
        if (IsCutscenePlayed)
        {
            currentCutscene.AbortDelayed();  
            currentCutscene = null;
        }

        Debug.Log("Skip(). IsCutscenePlayed:  " + IsCutscenePlayed);
        Play();  
    }

    public void AbortAllCutscenes()
    {
        // The queue is cleared before aborting, so no further request is dequeued after the
        // current one stops.
        cutsceneQueue.Clear();
        if (IsCutscenePlayed)
        {
            currentCutscene.AbortImmediately();
            currentCutscene = null;
        }
    }

    private void PlayNext()
    {
        // Any sequence component still on the object is left over from an earlier run; removing it
        // ensures that GetComponent below finds only the new one.
        foreach (CutsceneSequenceBase zombie in cutsceneManagerObject.GetComponents<CutsceneSequenceBase>())
        {
            DestroyImmediate(zombie);
            Debug.LogWarning("Dirty state - Destroyed Cutscene: " + zombie);
        }

        if (cutsceneQueue.Count == 0)
        {
            return;
        }

        CutscenePlayRequestData cutscenePlayRequestData = cutsceneQueue.Dequeue();

        // True when TryCreateCutscene added a sequence component.
        bool count;
        bool creationThrew = false;
        try
        {
            count = TryCreateCutscene(cutscenePlayRequestData);
        }
        catch (Exception e)
        {
            count = false;
            creationThrew = true;

            // When the request that threw was the last one, StoryProtocol is told here, and
            // creationThrew keeps the else branch below from telling it again.
            if (cutsceneQueue.Count == 0)
            {
                StoryProtocol.GetProtocol().CutsceneFinished();
            }

            Debug.LogError("Failed to create cutscene. Exception: " + e);
        }

        if (count)
        {
            try
            {
                // Picks up the component that TryCreateCutscene just added; the finish callback is
                // registered before Setup runs.
                currentCutscene = cutsceneManagerObject.GetComponent<CutsceneSequenceBase>();
                currentCutscene.AddOnFinishFunction(CutsceneFinishProcedure);
                currentCutscene.Setup(cutscenePlayRequestData);
            }
            catch (Exception e)
            {
                Debug.LogError("Failed to setup cutscene. Exception: " + e);
                // A setup failure aborts the sequence at once instead of passing on to the next
                // request.
                currentCutscene.AbortImmediately();
            }
        }
        else
        {
            Debug.LogWarning("No fitting cutscene found / Cutscene creation error");
            // Trace for a single request that fails without throwing: the queue is empty, so
            // StoryProtocol is told and the music and skip menu are reset; the PlayNext reached
            // through Skip then returns at once on the empty queue.
            if (cutsceneQueue.Count == 0)
            {
                if (!creationThrew)
                {
                    StoryProtocol.GetProtocol().CutsceneFinished();
                }
                AllCutscenesFinishedProcedure();
            }
            Skip();
            return;
        }
    }

    private bool TryCreateCutscene(CutscenePlayRequestData playRequestData)
    {
        // Chooses the sequence component for the request and adds it to the manager object.
        // Returns false when none fits, which includes unknown ids and a docking request without a
        // target.
        switch (playRequestData.CutsceneIdToPlay)
        {
            case CutsceneId.Docking:
                // Read before the target check; only tiers 1 to 4 have a docking sequence below.
                byte playerTier = Game.Me.ActualShip.ShipCardLight.Tier;

                if (playRequestData.TargetObject == null)
                {
                    Debug.LogWarning("No target provided for docking...");
                }
                else
                {
                    SpaceObject targetObject = playRequestData.TargetObject;

                    if (!targetObject.OwnerCard.IsDockable)
                    {
                        Debug.LogError("Tried to dock on a non-dockable target...");
                        return false;
                    }

                    // Example: a tier 3 ship docking at a target whose prefab name is basestar
                    // gets CutsceneSequenceDockingBasestarTier3. A tier 5 ship, or any other
                    // prefab name, falls through to the error below.
                    if (targetObject.PrefabName == "galactica")
                    {
                        switch (playerTier)
                        {
                            case 1:
                                cutsceneManagerObject.AddComponent<CutsceneSequenceDockingGalacticaTier1>();
                                return true;
                            case 2:
                                cutsceneManagerObject.AddComponent<CutsceneSequenceDockingGalacticaTier2>();
                                return true;
                            case 3:
                                cutsceneManagerObject.AddComponent<CutsceneSequenceDockingGalacticaTier3>();
                                return true;
                            case 4:
                                cutsceneManagerObject.AddComponent<CutsceneSequenceDockingGalacticaTier4>();
                                return true;
                        }
                    }
                    else if (targetObject.PrefabName == "basestar")
                    {
                        switch (playerTier)
                        {
                            case 1:
                                cutsceneManagerObject.AddComponent<CutsceneSequenceDockingBasestarTier1>();
                                return true;
                            case 2:
                                cutsceneManagerObject.AddComponent<CutsceneSequenceDockingBasestarTier2>();
                                return true;
                            case 3:
                                cutsceneManagerObject.AddComponent<CutsceneSequenceDockingBasestarTier3>();
                                return true;
                            case 4:
                                cutsceneManagerObject.AddComponent<CutsceneSequenceDockingBasestarTier4>();
                                return true;
                        }
                    }

                    Debug.LogError("No fitting docking cutscene for docking target: " + targetObject.PrefabName + " and ship tier: " + playerTier);
                    return false;
                }
                // Reached only when no target was given; the method then returns false at its end.
                break;

            case CutsceneId.Tut1IntroColonial:
                {
                    cutsceneManagerObject.AddComponent<CutsceneSequenceTut1ColonialIntro>();
                    return true;
                }
                case CutsceneId.Tut1IntroCylon:
                cutsceneManagerObject.AddComponent<CutsceneSequenceTut1CylonIntro>();
                return true;

            case CutsceneId.Tut1DroneActivationColonial:
                {
                    cutsceneManagerObject.AddComponent<CutsceneSequenceTut1ColonialDroneActivation>();
                    return true;
                }

            case CutsceneId.Tut1DroneActivationCylon:
                {
                    cutsceneManagerObject.AddComponent<CutsceneSequenceTut1CylonDroneActivation>();
                    return true;
                }

            case CutsceneId.Tut1ExtroPart1Colonial:
                {
                    // The generic sequence is configured with the data passed here instead of
                    // through a dedicated subclass.
                    var cutsceneSequence = cutsceneManagerObject.AddComponent<CutsceneSequenceGeneric>();
                    cutsceneSequence.SetSequenceData("cutscene_tut1_extro_part1_colonial", "Tut1_Extro_Part1_Colonial_Escape_To_Galactica", true, CutsceneSkipMode.ShowMenu);
                    return true;
                }

            case CutsceneId.Tut1ExtroPart1Cylon:
                {
                    var cutsceneSequence = cutsceneManagerObject.AddComponent<CutsceneSequenceGeneric>();
                    cutsceneSequence.SetSequenceData("cutscene_tut1_extro_part1_cylon", "Tut1_Extro_Part1_Cylon_Move_Into_Battle", true, CutsceneSkipMode.ShowMenu);
                    return true;
                }

            case CutsceneId.Tut1ExtroPart2AllFactions:
                {
                    var cutsceneSequence = cutsceneManagerObject.AddComponent<CutsceneSequenceGeneric>();
                    cutsceneSequence.SetSequenceData("cutscene_tut1_extro_part2_all_factions", "Tut1_Extro_Part2_All_Factions_Ftl_Trap_Activating", false, CutsceneSkipMode.ShowMenu);
                    return true;
                }

            case CutsceneId.Tut1CylonsFindGalactica:
                {
                    var cutsceneSequence = cutsceneManagerObject.AddComponent<CutsceneSequenceGeneric>();
                    cutsceneSequence.SetSequenceData("cutscene_tut1_cylons_find_galactica", "Tut1_Cylons_Find_Galactica", false, CutsceneSkipMode.ShowMenu);
                    return true;
                }
        }

        return false;
    }

    public void KeepMusicAlive(CutsceneKeepMusicAlive keepMusicAliveScript)
    {
        // A new object replaces the previous one, which is destroyed.
        Destroy(savedMusicPlayingObject);
        keepMusicAliveScript.transform.parent = transform;
        savedMusicPlayingObject = keepMusicAliveScript.gameObject;
    }

    public void HideSkipMenu()
    {
        if (cutsceneSkipMenu != null)
        {
            cutsceneSkipMenu.Hide();
        }
    }

    public void ToggleSkipMenu()
    {
        // The menu is created on the first toggle; before that, HideSkipMenu does nothing.
        if (cutsceneSkipMenu == null)
        {
            GameObject cutsceneSkipMenuGo = new GameObject("Cutscene Skip Menu");
            cutsceneSkipMenu = cutsceneSkipMenuGo.AddComponent<CutsceneSkipMenu>();
        }
        cutsceneSkipMenu.Toggle();
    }
}
