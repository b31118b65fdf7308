/*
 * Shows one sector event as a foldout entry. Assigning SectorEvent sets the icon and name and
 * calls Refresh, which localizes the name once the event card loads and fades the whole widget out
 * when the event has failed or succeeded. Clicks go through the swappable handleClick delegate:
 * Start points it at the base foldout click, and ActivateCloseButton later points it at Close, so
 * clicking a completed event sends the termination message. UpdateTasks forwards the first task to
 * the DynamicEventTracker found on the foldout content.
 */
using UnityEngine;
using System.Collections.Generic;


public class EventFoldOutWidget : FoldOutWidget
{
    public Gui.AnonymousDelegate handleClick;
    public UITexture eventIcon;

    public SectorEvent SectorEvent
    {
        get
        {
            return sectorEvent;
        }
        set
        {
            sectorEvent = value;
            eventIcon.mainTexture = sectorEvent.SectorEventCard.Icon;
            groupname.text      = sectorEvent.SectorEventCard.Name;

            Refresh();
        }
    }

    private SectorEvent sectorEvent;
    private bool fadeout;
    public DynamicEventTracker tracker;
    
    
    public void Start()
    {
        // Start must run before any click or UpdateTasks call, since both rely on handleClick and
        // tracker being set here.
        handleClick = base.OnClick;
        tracker  = foldOutContent.GetComponent<DynamicEventTracker>();
    }
    
    
    public void ActivateCloseButton()
    {
        handleClick = Close;
    }
    
    public override void OnClick()
    {
        if (handleClick != null)
        {
            handleClick();
        }
    }


    public void Close()
    {
        if (SectorEvent != null)
        {
            // tell game logic event is now closed
            FacadeFactory.GetInstance().SendMessage(Message.SectorEventTerminated , SectorEvent.ObjectID);
        }
    }

    public void Refresh()
    {
        
        Flash();
        sectorEvent.SectorEventCard.IsLoaded.AddHandler(delegate()
        {
            // resolve name 
            groupname.text = Gui.BsgoLocalization.Get(sectorEvent.SectorEventCard.Name).ToUpperInvariant();
        });


        if (SectorEvent.State  == SectorEventState.Failed || SectorEvent.State == SectorEventState.Success)
        {
            FadeOut();
        }
        
    }


    private void Flash()
    {
    }


    public void FadeComponent(GameObject component,float d,float a)
    {
        if (component == null)
        {
            return;
        }
        
        
        TweenAlpha.Begin(component, d, a);        
    }    
    
    /// <summary>
    /// Updates tasks.
    /// </summary>
    public void UpdateTasks(List<SectorEventTask> tasks)
    {
        // Once FadeOut has begun, task updates are dropped so the fading widget is not filled
        // again.
        if (fadeout)
        {
            return;
        }

        if (tasks.Count > 0)
        {
            // Only the first task is shown, and only the Protect type is handled; any other type
            // leaves the content unchanged.
            SectorEventTask task = tasks[0];
            
            switch (task.TaskType)
            {
                    
                case SectorEventTaskType.Protect:
                    tracker.ShowProtectTask(task as SectorEventProtectTask, SectorEvent.OwnerFaction);
                    break;
                
            }
       
        }
        
    }

    private void FadeOut()
    {
        fadeout = true;
        FadeComponent(gameObject, 2f, 0f);
    }
}
