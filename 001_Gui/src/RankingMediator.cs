/*
 * Connects the tournament ranking view to game messages and keyboard input. When a level UI is
 * created, it checks that the level is a space zone whose zone card has the scoreboard plugin. If
 * so, it creates a hidden RankingView and registers itself as an input listener. Ranking lists are
 * forwarded to the view, a toggle message flips its visibility, and holding the ranking key shows
 * it only while the key is pressed. Loading a new level destroys the view and unregisters input.
 */
using System.Collections.Generic;
using Bigpoint.Core.Mvc.Messaging;
using Gui;
using UnityEngine;
using Bigpoint.Core.Mvc.View;

    public class RankingMediator : View<Message>, InputListener {

        public const string NAME = "RankingMediator";
        private RankingView view;

        public RankingMediator() : base(NAME) {
        }

        /// <summary>
        /// ReceiveMessage handles exactly these four messages.
        /// </summary>
        public override void OnAfterAttach() {
            base.AddMessageInterest(Message.LoadNewLevel);
            base.AddMessageInterest(Message.CreateLevelUi);
            base.AddMessageInterest(Message.ToggleTournamentRanking);
            base.AddMessageInterest(Message.TournamentRankingList);
        }

        public override void ReceiveMessage(IMessage<Message> message) {
            switch (message.Id) {
                case Message.LoadNewLevel:
                    DestroyView();
                    break;
                case Message.CreateLevelUi:
                    OnLevelLoaded((GameLevel) message.Data);
                    break;
                case Message.TournamentRankingList:
                    // Forwards the list unchanged; the view merges it into its own cache.
                    view.UpdateRanking((List<TournamentRankingData>) message.Data);
                    break;
                case Message.ToggleTournamentRanking:
                    ToggleRanking();
                    break;
            }
        }

        private void DestroyView() {
            if (view != null) {
                Object.Destroy(view.gameObject);
            }
            Game.InputDispatcher.RemoveListener(this);
        }

        private void ToggleRanking() {
            if (view == null) {
                Debug.LogWarning("Tried to toggle in-tournament ranking, but view is NULL");
                return;
            }
            if (view.gameObject.activeSelf) {
                view.gameObject.SetActive(false);
            } else {
                view.gameObject.SetActive(true);
            }
        }

        private void OnLevelLoaded(GameLevel level) {
            SpaceLevel space = level as SpaceLevel;
            if (space == null) {
                return;
            }
            if (space.Location != GameLocation.Zone) {
                return;
            }
            // The plugin check needs the zone card's data, so creating the view waits for
            // IsLoaded.
            ZoneCard card = (ZoneCard) Game.Catalogue.FetchCard(space.ZoneGuid, CardView.Zone);
            card.IsLoaded.AddHandler(() => {
                if (!card.HasPlugin(ZonePlugin.ScoreBoard)) {
                    return;
                }
                CreateView();
                Game.InputDispatcher.AddListener(this);
            });
        }

        private void CreateView() {
            // Created under the Windows canvas and deactivated at once, so the ranking starts
            // hidden until it is toggled or the key is held.
            GameObject viewObj = UguiTools.CreateChild("Ranking/RankingView", UguiTools.GetCanvas(BsgoCanvas.Windows).transform);
            view = viewObj.GetComponent<RankingView>();
            view.gameObject.SetActive(false);
        }

        public bool OnMouseDown(float2 mousePosition, KeyCode mouseKey) {
            return false;
        }

        public bool OnMouseUp(float2 mousePosition, KeyCode mouseKey) {
            return false;
        }

        public void OnMouseMove(float2 mousePosition) {
        }

        public bool OnMouseScrollDown() {
            return false;
        }

        public bool OnMouseScrollUp() {
            return false;
        }

        /// <summary>
        /// Press-and-hold quick view: key down shows the view, key up hides it, and returning true
        /// consumes the key.
        /// </summary>
        public bool OnKeyDown(KeyCode keyboardKey, Action action) {
            if (action == Action.ToggleTournamentRanking) {
                view.gameObject.SetActive(true);
                return true;
            }
            return false;
        }

        public bool OnKeyUp(KeyCode keyboardKey, Action action) {
            if (action == Action.ToggleTournamentRanking) {
                view.gameObject.SetActive(false);
                return true;
            }
            return false;
        }

        public bool OnJoystickAxesInput(JoystickButtonCode triggerCode, JoystickButtonCode modifierCode, Action action, float magnitude, float delta, bool isAxisInverted) {
            return false;
        }

        public bool HandleMouseInput {
            get {
                return false;
            }
        }

        /// <summary>
        /// Only keyboard input is requested; the mouse and joystick handlers all return false.
        /// </summary>
        public bool HandleKeyboardInput {
            get {
                return true;
            }
        }

        public bool HandleJoystickAxesInput {
            get {
                return false;
            }
        }
    }
