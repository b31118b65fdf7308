/*
 * Builds an assignment summary window by hand in place of its prefab, puts it into the session's
 * mediator by reflection, then feeds a Missions reply through the player protocol and checks the
 * rows the window clones and which one is tracked. Window and Objective build the component tree,
 * and Set writes private instance fields that the test cannot reach otherwise. The finally block
 * unhooks the window from the mediator and clears the mission book, so later tests start with no
 * missions.
 */
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Missions
{
    public class AssignmentSummaryTests
    {
        /// <summary>
        /// Looks up a non-public instance field by name on the target's runtime type. A misspelt
        /// name makes GetField return null, and the SetValue call then throws.
        /// </summary>
        private static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
        }

        /// <summary>
        /// Each component gets its own GameObject, named after the component type and parented
        /// under the given transform, so GetComponentsInChildren on an ancestor finds it.
        /// </summary>
        private static T Child<T>(Transform parent) where T : Component
        {
            GameObject go = new GameObject(typeof(T).Name);
            go.transform.SetParent(parent);
            return go.AddComponent<T>();
        }

        /// <summary>
        /// An objective entry with its four labels, each on its own child object; these fields are
        /// public, so they are set directly.
        /// </summary>
        private static AssignmentObjectiveEntryUgui Objective(Transform parent)
        {
            AssignmentObjectiveEntryUgui objective = Child<AssignmentObjectiveEntryUgui>(parent);
            objective.nameLabel = Child<TextMeshProUGUI>(objective.transform);
            objective.progressCurrentLabel = Child<TextMeshProUGUI>(objective.transform);
            objective.progressSeparatorLabel = Child<TextMeshProUGUI>(objective.transform);
            objective.progressMaxLabel = Child<TextMeshProUGUI>(objective.transform);
            return objective;
        }

        // The window as its prefab holds it: a header objective and, in the content, the row that
        // is cloned for each mission.
        private static AssignmentSummaryWindowUgui Window()
        {
            GameObject go = new GameObject("AssignmentSummaryWindowUgui");
            // The root stays inactive while its references are filled in. Unity defers Awake for
            // components added to an inactive object until SetActive(true) on the last line, so
            // the window wakes with every field already set.
            go.SetActive(false);
            AssignmentSummaryWindowUgui window = go.AddComponent<AssignmentSummaryWindowUgui>();
            window.headerObjectiveEntry = Objective(go.transform);
            window.contentRoot = new GameObject("Content");
            window.contentRoot.transform.SetParent(go.transform);
            AssignmentEntryUgui row = Child<AssignmentEntryUgui>(window.contentRoot.transform);
            // toggleButton is private, so it is set by reflection; the Toggle sits on the row's
            // own object.
            Set(row, "toggleButton", row.gameObject.AddComponent<Toggle>());
            row.primaryObjective = Objective(row.transform);
            // This row is the prototype that the window clones for each mission.
            Set(window, "assignmentEntryPrototype", row);
            go.SetActive(true);
            return window;
        }

        // Missions read by the player protocol reach the window through its mediator, one row each
        // with the first tracked; a click on a row tracks its mission instead.
        [Fact]
        public void AMissionsReplyFillsTheAssignmentListAndAClickTracksTheRowsMission()
        {
            Game.Create();
            AssignmentSummaryWindowUgui window = Window();
            AssignmentSummaryMediator mediator = (AssignmentSummaryMediator)FacadeFactory.GetInstance().FetchView(AssignmentSummaryMediator.NAME);
            // The mediator's private view now points at this window, so what the mediator is sent
            // reaches it.
            Set(mediator, "view", window);
            try
            {
                // The reply holds a count of 2, then for each mission its server id, a uint of
                // 800000 plus the id (800007 for 7), a zero uint, the state byte and a zero
                // ushort.
                BgoProtocolWriter reply = new BgoProtocolWriter();
                reply.Write((ushort)2);
                foreach (ushort id in new ushort[] { 7, 8 })
                {
                    reply.Write(id);
                    reply.Write(800000u + id);
                    reply.Write(0u);
                    reply.Write((byte)Mission.State.InProgress);
                    reply.Write((ushort)0);
                }
                byte[] bytes = reply.GetBytes();
                // A fresh PlayerProtocol parses it, with the reader spanning the whole buffer from
                // offset 0.
                new PlayerProtocol().ParseMessage((ushort)PlayerProtocol.Reply.Missions, new BgoProtocolReader(bytes, 0, bytes.Length));

                AssignmentEntryUgui[] rows = window.contentRoot.GetComponentsInChildren<AssignmentEntryUgui>();
                // The rows come back in hierarchy order and must match the reply's order, 7 then
                // 8.
                Assert.Equal(new ushort[] { 7, 8 }, System.Array.ConvertAll(rows, row => row.Mission.ServerID));
                Assert.True(rows[0].Selected);
                Assert.False(rows[1].Selected);

                // OnClick is called directly rather than through the Toggle. Tracking moves to the
                // second row and leaves the first.
                rows[1].OnClick();
                Assert.False(rows[0].Selected);
                Assert.True(rows[1].Selected);
            }
            finally
            {
                // Clearing the view keeps later tests' mission messages away from this destroyed
                // window. Object.Destroy only takes effect at the end of the frame.
                Set(mediator, "view", null);
                Game.Me.MissionBook._Clear();
                Object.Destroy(window.gameObject);
            }
        }
    }
}
