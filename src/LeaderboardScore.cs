/*
 * Shows one leaderboard row: the name, rank and time text of a ScoreMetaData entry, with a
 * background tint. The user's row is tinted green; other rows alternate between two dark tints by
 * rank parity. SetData stores the entry and refreshes the row at once; Start refreshes it again
 * when the object starts.
 */
using UnityEngine;
using System; 

public class LeaderboardScore : MonoBehaviour
{
    public SpriteText       nameText, rankText,timeText;
    public SimpleSprite     background;
    private ScoreMetaData         _data;

    public static Color oddColor = new Color(0, 0, 0, 0.5f);
    public static Color evenColor = new Color(0, 0, 0, 0.2f);
    /// <summary>
    /// The user's own row uses a green tint at the same alpha as oddColor.
    /// </summary>
    public static Color userColor = new Color(0, 0.25f, 0, 0.5f);

    private void Start()
    {
        UpdateContents();
    }

    public void SetData(ScoreMetaData s)
    {
        _data = s;
        UpdateContents();
    }

    public void UpdateContents()
    {
        // Rows without data are left as they are.
        if (_data != null)
        {
            nameText.Text = _data.name;
            rankText.Text = _data.rank;
            timeText.Text = _data.time;
            
            if (_data.isUser)
            {
                background.SetColor(userColor);
            }
            else
            {
                // The rank is parsed as an integer, so a rank like 4 gets oddColor and 5 gets
                // evenColor. Convert.ToInt32 throws FormatException if rank is not a whole-number
                // string.
                if (Convert.ToInt32(_data.rank) % 2 == 0)
                    background.SetColor(oddColor);
                else
                    background.SetColor(evenColor);
            }
        }
    }
}
