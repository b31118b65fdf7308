/*
 * Connects message traffic to the on-screen notification view. Once the UI exists it builds the
 * view, then forwards notifications to it and hides or shows it around level loads. It also puts
 * server error codes in an info box and raises a level-up notification when the player's level
 * rises.
 */
using Bigpoint.Core.Mvc.Messaging;
using UnityEngine;

public class NotificationMediator : Bigpoint.Core.Mvc.View.View<Message>
{
    public const string NAME = "NotificationMediator";

    private OnScreenNotificationView view;

    public NotificationMediator() : base(NAME)
    {
    }

    public override void OnAfterAttach()
    {
        // These six registrations match the cases handled in ReceiveMessage.
        AddMessageInterest(Message.ShowOnScreenNotification);
        AddMessageInterest(Message.NotificationServerError);
        AddMessageInterest(Message.PlayerLevel);
        AddMessageInterest(Message.UiCreated);
        AddMessageInterest(Message.LoadNewLevel);
        AddMessageInterest(Message.LevelLoaded);
    }

    public override void ReceiveMessage(IMessage<Message> message)
    {
        switch(message.Id)
        {
            case Message.UiCreated:
                CreateNotificationView();
                break;
            
            case Message.ShowOnScreenNotification:
                // view is only assigned on UiCreated, so this case and the two level-load cases
                // need that message to have arrived first.
                var notification = (OnScreenNotification)message.Data;
                view.ShowOnScreenNotification(notification);
                break;

            case Message.NotificationServerError:
                // The payload is unboxed as int and then cast to uint. Code 7 gives the key for
                // error 7, and a negative code wraps, so -1 becomes 4294967295.
                var errormsg = Gui.Tools.ParseMessage("%$bgo.notificationerror." + (uint)(int)message.Data + "%");

                new Gui.InfoBox(errormsg).Show();

                break;

            case Message.PlayerLevel:
                var level = (byte)message.Data;
                        
                // The old level is read before it is overwritten so a rise can be detected. An
                // equal or lower level is stored without any notification.
                var oldLevel = Game.Me.Level;
                Game.Me.Level = level;
                
                if(level > oldLevel)
                {
                    OnScreenNotification levelUpNotification = new LevelUpNotification(Game.Me.Rank);
                    SendMessage(Message.ShowOnScreenNotification, levelUpNotification);
                    
                    FacadeFactory.GetInstance().SendMessage(Message.RecheckSystemButtons);
                    GUISound.Instance.OnLevelUp();
                }
                break;
            
            case Message.LoadNewLevel:
                view.gameObject.SetActive(false);
                break;
            
            case Message.LevelLoaded:
                view.gameObject.SetActive(true);
                break;
        }
    }

    void CreateNotificationView()
    {
        // Loads the StaticNotificationView prefab under the HUD canvas, keeps its
        // OnScreenNotificationView component and hands that component to the combat GUI.
        var prefab = Resources.Load<GameObject>(Paths.Ui.Prefabs + "/StaticNotificationView");
        var go = UguiTools.CreateChild(prefab, UguiTools.GetCanvas(BsgoCanvas.Hud).transform);
        
        view = go.GetComponent<OnScreenNotificationView>();
        
        FacadeFactory.GetInstance().SendMessage(Message.AddToCombatGui, view);
    }
}
