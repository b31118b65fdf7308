/*
 * Queues popup dialogs so that only one is registered with Game at a time. ShowDialog and
 * AddDialogToBeShownNext either register the panel at once when nothing is showing, or queue it at
 * the back or the front. CloseDialog unregisters the current panel, promotes the head of the
 * queue, and then wakes Game.DelayedActions. The state is static and shared by every caller.
 */
using System.Collections.Generic;
using Gui;
using UnityEngine;

namespace Gui
{
    public class GuiDialogPopupManager
    {
        /// <summary>
        /// A panel closed only with Game.UnregisterDialog leaves this field set, so nothing queued
        /// behind it is ever shown; such panels must be closed with CloseDialog.
        /// </summary>
        static GuiPanel m_currentDialogShowing = null;
        static readonly List<GuiPanel> m_listOfNextToShow = new List<GuiPanel>();

        public static bool ShowDialog(GuiPanel dialogPopup, bool unique = true)
        {
            if (dialogPopup == null)
            {
                Debug.Log("Didn't ShowDialog: " + dialogPopup);
                return false;
            }

            // Uniqueness is checked by exact runtime type only. For example, a second
            // BuyContinueDialog is refused while one is showing or queued, even with a different
            // price.
            if (unique)
            {
                if (m_listOfNextToShow != null)
                {
                    for (int i = 0; i < m_listOfNextToShow.Count; i++)
                    {
                        if (m_listOfNextToShow[i].GetType() == dialogPopup.GetType())
                        {
                            return false;
                        }
                    }
                }

                if (m_currentDialogShowing != null && m_currentDialogShowing.GetType() == dialogPopup.GetType())
                {
                    return false;
                }
            }

            if (m_currentDialogShowing == null)
            {
                m_currentDialogShowing = dialogPopup;
                Game.RegisterDialog(m_currentDialogShowing, true);
                return true;
            }

            // A refused duplicate returns false, while a queued panel returns true just like one
            // shown at once.
            m_listOfNextToShow.Add(dialogPopup);
            return true;
        }

        public static bool AddDialogToBeShownNext(GuiPanel dialogPopup)
        {
            if (dialogPopup == null)
            {
                return false;
            }

            if (m_currentDialogShowing == null)
            {
                m_currentDialogShowing = dialogPopup;
                Game.RegisterDialog(m_currentDialogShowing, true);
                return true;
            }

            // This method skips the uniqueness check and jumps the queue. Two calls in a row leave
            // the later panel first.
            m_listOfNextToShow.Insert(0, dialogPopup);
            return true;
        }

        public static void CloseDialog()
        {
            if (m_currentDialogShowing != null)
            {
                Game.UnregisterDialog(m_currentDialogShowing);
                m_currentDialogShowing = null;
            }

            if (m_listOfNextToShow != null && m_listOfNextToShow.Count > 0)
            {
                m_currentDialogShowing = m_listOfNextToShow[0];
                m_listOfNextToShow.RemoveAt(0);
                Game.RegisterDialog(m_currentDialogShowing, true);
            }

            // DelayedActions are woken even when nothing was showing or queued.
            Game.DelayedActions.Awake();
        }
    }
}
