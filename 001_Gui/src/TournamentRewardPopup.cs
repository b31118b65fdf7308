/*
 * Awake wires the close button to Close. Display stores the mail, writes the title and one reward
 * line per item, and shows the popup. Close works on that stored mail, so Display must run before
 * the popup can be closed. Closing also destroys the popup object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the rewards a tournament mail brings; closing it takes the items into the hold.
/// </summary>
public class TournamentRewardPopup : MonoBehaviour
{
    [SerializeField]
    private TMPro.TextMeshProUGUI titleLabel;

    [SerializeField]
    private TMPro.TextMeshProUGUI rewardsLabel;

    [SerializeField]
    private Button closeButton;

    private Mail mail;

    private void Awake()
    {
        closeButton.onClick.AddListener(Close);
    }

    public void Display(Mail mail)
    {
        this.mail = mail;
        titleLabel.text = mail.Card.GUI.Name;
        List<string> rewards = new List<string>();
        foreach (ShipItem item in mail.Items)
        {
            ItemCountable countable = item as ItemCountable;
            // A countable item gets its count in front, as in "5 " plus the name; any other item
            // shows its name alone.
            rewards.Add((countable != null ? countable.Count + " " : string.Empty) + item.ItemGUICard.Name);
        }
        rewardsLabel.text = string.Join("\n", rewards.ToArray());
        gameObject.SetActive(true);
    }

    private void Close()
    {
        mail.Items.MoveAll(Game.Me.Hold);
        Destroy(gameObject);
    }
}
