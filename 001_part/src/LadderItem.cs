/*
 * Shows one row of the ladder, and each property setter updates its NGUI label or background only
 * when the new value differs from the stored one, so setting the same value twice does nothing.
 * Awake fills a name-keyed map of the four labels. The Level and Reward setters read their label
 * from that map, and IsPlayer walks it to recolour every label at once. Awake also starts each row
 * on the even background with the player highlight hidden, which the IsEven and IsPlayer setters
 * later switch.
 */
using UnityEngine;

public class LadderItem : MonoBehaviour
{
    /// <summary>
    /// Set by the ladder view as each row is built and read back when the row is clicked, to choose
    /// which player's details to open.
    /// </summary>
    public int playerId;

    private static readonly Color DEFAULT_COLOR = new Color(0.3647059f, 0.27058825f, 0.10980392f, 1.0f);
    private static readonly Color OWN_COLOR = new Color(0.5176471f, 0.2509804f, 0.12941177f, 1.0f);

    private int level;
    private int ladderIndex;
    private string playerName = string.Empty;
    private string reward;
    private bool isEven;
    private bool isPlayer;

    public GameObject evenBackground;
    public GameObject oddBackground;
    public UISprite evenBackgroundSprite;
    public UISprite oddBackgroundSprite;
    public GameObject playerBackground;
    
    public UILabel levelLabel;
    public UILabel playerNameLabel;
    public UILabel rewardLabel;
    public UILabel rankLabel;

    public UIAnchor rankLabelAnchor;
    public UIAnchor arrowAnchor;

    private Transform transformCache;
    /// <summary>
    /// Keys match the label field names. IsPlayer iterates the values, so a label left out of this
    /// map keeps its colour when the highlight changes.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, UILabel> labels = new System.Collections.Generic.Dictionary<string, UILabel>();

    public void Awake()
    {
        transformCache = transform;

        labels.Add("levelLabel", levelLabel);
        labels.Add("playerNameLabel", playerNameLabel);
        labels.Add("rewardLabel", rewardLabel);
        labels.Add("rankLabel", rankLabel);

        isEven = true;
        NGUITools.SetActive(evenBackground, isEven);
        NGUITools.SetActive(oddBackground, !isEven);
        
        isPlayer = false;
        NGUITools.SetActive(playerBackground, isPlayer);
    }
    
    public int Level
    {
        set
        {
            if (level == value)
            {
                return;
            }
            UILabel label = labels["levelLabel"];
            // The localized level format takes the number as its single argument.
            HNLocalizationUtils.SetUILabelText(label, string.Format(HNStrings.Get(HNString.LB_LEVEL), value.ToString()));
            level = value;
        }
    }
    
    public int LadderIndex
    {
        set
        {
            if (ladderIndex == value)
            {
                return;
            }
            ladderIndex = value;
            UpdatePlayerLabel();
        }
    }

    public string PlayerName
    {
        set
        {
            if (playerName == value)
            {
                return;
            }
            playerName = value;
            UpdatePlayerLabel();
        }
    }

    /// <summary>
    /// Writes both the name label and the rank label from the stored fields, so LadderIndex and
    /// PlayerName each store only their own value and then refresh both labels together.
    /// </summary>
    private void UpdatePlayerLabel()
    {
        HNLocalizationUtils.SetUILabelText(playerNameLabel, playerName);
        HNLocalizationUtils.SetUILabelText(rankLabel, ladderIndex.ToString());
    }

    public string Reward
    {
        set
        {
            if (reward == value)
            {
                return;
            }
            UILabel label = labels["rewardLabel"];
            HNLocalizationUtils.SetUILabelText(label, value);
            reward = value;
        }
    }

    public bool IsEven
    {
        set
        {
            if (isEven == value)
            {
                return;
            }
            isEven = value;
            NGUITools.SetActive(evenBackground, isEven);
            NGUITools.SetActive(oddBackground, !isEven);

            // The rank label and the arrow anchor to whichever background sprite is now visible,
            // so they follow the background actually drawn.
            SetAnchorContainer(isEven? evenBackgroundSprite : oddBackgroundSprite);
        }
    }

    private void SetAnchorContainer(UISprite activeBgSprite)
    {
        rankLabelAnchor.widgetContainer = activeBgSprite;
        arrowAnchor.widgetContainer = activeBgSprite;
    }
    
    public bool IsPlayer
    {
        set
        {
            if (isPlayer == value)
            {
                return;
            }
            isPlayer = value;
            foreach (UILabel label in labels.Values)
            {
                // Every label in the map gets the same colour; MarkAsChanged makes NGUI rebuild
                // the widget so the new colour shows.
                label.color = isPlayer? OWN_COLOR : DEFAULT_COLOR;
                label.MarkAsChanged();
            }
            NGUITools.SetActive(playerBackground, isPlayer);
        }
    }

}
