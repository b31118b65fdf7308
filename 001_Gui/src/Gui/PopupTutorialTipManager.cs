/*
 * Queues localized tutorial tip popups and shows them one at a time in a HelpPopup.
 * DisplayPopupTip builds a title and body from the player's faction and the tip ID, appends them
 * to the queue and calls Update at once. UpdatePopupList drops leading entries that are already
 * complete or hidden by the player's setting, then opens a new box for the head of the queue. When
 * that box closes, OnOkay marks the ID complete both here and in PlayerProtocol and removes the
 * head, so the next Update shows the following entry. Completion is kept in a fixed-size bool
 * array indexed by ID and created lazily.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;


namespace Gui
{
    public class PopupTutorialTipManager : MonoBehaviour
    {
        private const string SINGLE_SPACE = "\n";
        private const string DOUBLE_SPACE = "\n\n";
        private const string BULLET_POINT = " - ";
        private const int m_messageCount = 13;
        private static readonly bool mc_showDebugLogs;

        IList<PopupTipData> popupTipQueue = new List<PopupTipData>();
        PopupTipData currentPopupTip;

        HelpPopup m_textbox;
        bool[] m_taskCompleteList;

        private PopupTutorialTipManager()
        {
            IsRendered = false;
        }

        // The one instance lasts the session, with its queue and the player's setting; a level
        // change would otherwise stop its Update.
        void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// IDs 0 through 9 can be suppressed by the ShowPopupTips setting; 10 and above are shown
        /// whatever the setting, e.g. 9 gives true and 10 gives false.
        /// </summary>
        private static bool IsHidePopupsApplicable(uint popupTipID)
        {
            return (popupTipID > 9) ? false : true;
        }

        public bool ShowPopupTips { get; set; }

        private static PopupTutorialTipManager instance;
        /// <summary>
        /// The first access creates a new GameObject carrying the component, and later accesses
        /// reuse the cached field.
        /// </summary>
        public static PopupTutorialTipManager Instance
        {
            get
            {
                // Instantiate a new instance of the class if there isn't one already
                return instance ?? (instance = new GameObject("PopupTutorialTipManager").AddComponent<PopupTutorialTipManager>());
            }
        }

        /// <summary>
        /// Write-only, and it does nothing until a textbox has been created.
        /// </summary>
        private bool IsRendered
        {
            set
            {
                if (m_textbox != null)
                {
                    m_textbox.gameObject.SetActive(value);
                }
            }
        }

        /// <summary>
        /// Reached through the HelpPopup closed action, and it expects currentPopupTip to be set.
        /// Clearing currentPopupTip makes the head comparison in UpdatePopupList fail, so the next
        /// queued tip is shown.
        /// </summary>
        void OnOkay()
        {
            SetTaskToComplete(currentPopupTip.PopupID);
            PlayerProtocol.GetProtocol().SetPopupToSeen(currentPopupTip.PopupID);
            currentPopupTip = null;
            if (popupTipQueue.Count > 0)
            {
                popupTipQueue.RemoveAt(0);
            }
            IsRendered = false;
        }

        public void Update()
        {
            // The current tip is forgotten but the queue is kept, so the head is shown again once
            // loading ends.
            if (Game.IsLoadingLevel || Game.IsQuitting)
            {
                IsRendered = false;
                currentPopupTip = null;
                return;
            }
            UpdatePopupList();
        }

        private void UpdatePopupList()
        {
            // Only runs when the head differs from the tip on screen, so an open box is not
            // rebuilt every frame.
            if(popupTipQueue.Count > 0 && currentPopupTip!=popupTipQueue[0])
            {
                // SkipWhile removes only leading entries: queue IDs [2 complete, 5, 2] become [5,
                // 2], and the later 2 stays until it reaches the front.
                popupTipQueue = popupTipQueue.SkipWhile(t => { return IsTaskComplete(t.PopupID) || 
                                                                        (IsHidePopupsApplicable(t.PopupID) && !ShowPopupTips); }).ToList();
                if (popupTipQueue.Count > 0)
                {
                    if (m_textbox != null)
                    {
                        // The old box is closed before the new one replaces the reference.
                        m_textbox.OnCloseWindow();
                    }
                    m_textbox = MessageBoxFactory.CreateHelpPopup();
                    m_textbox.SetContent(null, popupTipQueue[0].Title, popupTipQueue[0].Body);
                    m_textbox.SetOkayDelegate(OnOkay);
                    currentPopupTip = popupTipQueue[0];
                }
                // If every entry was skipped, this hides the box that is still held.
                IsRendered = (popupTipQueue.Count > 0);
            }

        }
        #region Battlespace popup
        public void CheckBattlespacePopupTip()
        {
            var level = SpaceLevel.GetLevel();

            // Queued only when battlespace is available, the tip is not yet done and the current
            // level is not a tutorial mission.
            if (GameLevel.Instance.IsBattlespaceAvailable() && !IsTaskComplete(PopupTipType.BattlespaceAvailable))
            {

                if (level == null || !level.IsTutorialMission)
                {
                    DisplayPopupTip(PopupTipType.BattlespaceAvailable);
                }
            }
        }

        #endregion

        /// <summary>
        /// Add PopupTipData to end of the queue of popup messages. Use Update() to trigger showing the first
        /// task in the list that hasn't been completed.
        /// </summary>
        /// <param name="title">Text for the title</param>
        /// <param name="body">Text for the main body</param>
        /// <param name="popupTipID">An number for this type of task. Here, the number must be lower than m_messageCount.</param>
        private void SetNextPopup(string title, string body, uint popupTipID)
        {
            popupTipQueue.Add(new PopupTipData
            {
                Title = title,
                Body = body,
                PopupID = popupTipID
            });
        }

        private class PopupTipData
        {
            public string Title;
            public string Body;
            public uint PopupID;
        }

        /// <summary>
        /// Resets every entry to false, so calling it again discards completed tips.
        /// </summary>
        private void InitTaskCompleteList()
        {
            m_taskCompleteList = new bool[m_messageCount];
            for(int i=0;i<m_messageCount; i++)
            {
                m_taskCompleteList[i] = false;
            }
        }

        public bool IsTaskComplete(PopupTipType type)
        {
            return IsTaskComplete((uint) type);
        }
        private bool IsTaskComplete(uint popupTipID)
        {
            // IDs at or above m_messageCount always count as not complete.
            if (popupTipID >= m_messageCount)
            {
                return false;
            }

            if (m_taskCompleteList == null)
            {
                return false;
            }

            return m_taskCompleteList[popupTipID];
        }

        public void SetTaskToComplete(PopupTipType type)
        {
            SetTaskToComplete((uint) type);
        }
        public void SetTaskToComplete(uint popupTipID)
        {
            if (m_taskCompleteList == null)
            {
                InitTaskCompleteList();
            }

            // Out-of-range IDs are ignored without logging.
            if (popupTipID < m_messageCount)
            {
                m_taskCompleteList[popupTipID] = true;
            }
        }

        public bool DisplayPopupTip(PopupTipType type)
        {
            return DisplayPopupTip((uint) type);
        }
        private bool DisplayPopupTip(uint popupTipID)
        {
            if (Game.Instance == null || Game.Me == null)
            {
                return false;
            }

            // The array is rebuilt if missing or of the wrong size, and all completion flags are
            // lost.
            if (m_taskCompleteList == null || m_taskCompleteList.Length != m_messageCount)
            {
                InitTaskCompleteList();
            }

            if (popupTipID >= m_messageCount)
            {
                Debug.LogError("The index " + popupTipID + " is out of the range.\nIs the message count of " + m_messageCount + " correct?");
                return false;
            }

            if (m_taskCompleteList[popupTipID])
            {
                // Task has been complete,
                // no need to show the Popup anymore.

                return false;
            }

            // Shown when the ID is above 9 or the player has ShowPopupTips enabled; the result
            // true only means the tip was queued.
            if (!IsHidePopupsApplicable(popupTipID) || ShowPopupTips)
            {
                // ID 3 for a Colonial player gives the key "%$bgo.tip_popup_human.case3_title%".
                string factionTag = Game.Me.Faction == Faction.Colonial ? "human" : "cylon";
                string title = BsgoLocalization.Get("%$bgo.tip_popup_" + factionTag + ".case" + popupTipID + "_title%");
                // The paragraph break and the two bullet prefixes are passed as arguments to the
                // localized body text.
                string body = BsgoLocalization.Get("%$bgo.tip_popup_" + factionTag + ".case" + popupTipID + "_body%", DOUBLE_SPACE, DOUBLE_SPACE + BULLET_POINT, SINGLE_SPACE + BULLET_POINT);

                SetNextPopup(title, body, popupTipID);
                // Calling Update here opens the box at once when nothing else is showing.
                Update();
                return true;
            }

            return false;
        }
    }
}
