/*
 * Builds the share text that lists every trophy and how many the player has earned. Start creates
 * an awards snapshot, and each GetFields call rebuilds the count and text from it before passing a
 * title, a summary line with the count and the full list to the share dialogue. GetFields relies
 * on Start having already set _awards.
 */
using UnityEngine;

public class HonorShareDataBehaviour : ShareDialogueI {

    Awards _awards;

    protected int _numberAchieved;
    protected string _achievedTextAccumulated;

    public void Start()
    {
        _awards = new Awards();
    }

    public override void GetFields(ShareViaShareDialogue shareDia)
    {
        FillShareFields();
        shareDia.SetFields(
            Language.Get("My Dino Defender Trophies"),
            Language.Get("I mastered") + " " + _numberAchieved + " " + Language.Get("Trophies in Dino Defender:"),
            _achievedTextAccumulated);
    }

    public void FillShareFields()
    {
        // Reset on every call so repeated shares never append to earlier text or counts.
        _achievedTextAccumulated = "";
        _numberAchieved = 0;

        foreach (Award award in _awards._awardList)
        {
            if (award._success)
            {
                // Earned awards show "Achieved!" and add to the count used in the summary line.
                _achievedTextAccumulated +=
                      award._headline 
                    + " - " + award._description + ": " 
                    + Language.Get("Achieved!") 
                    + "\n";
                _numberAchieved++;
            }
            else
            {
                // Unearned awards show their progress, for example "(37/100)".
                _achievedTextAccumulated +=
                      award._headline
                    + " - " + award._description + ": "
                    + "(" + award._achieved + "/" + award._needed + ")\n";
            }
        }

    }

}
