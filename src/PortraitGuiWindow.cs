/*
 * Draws the player header (level, cash, cc and experience within the current level) on each
 * GuiUpdate, with private debug helpers that grant experience, cash or cc.
 */
using UnityEngine;

public class PortraitGuiWindow : GuiWindow
{
    public TextMesh levelCounter;
    public TextMesh cashCounter;
    public TextMesh expCounter;
    public TextMesh ccCounter;

    public GameObject addExpGuiButton;
    public GameObject expBar;

    protected override void GuiUpdate()
    {
        base.GuiUpdate();

        levelCounter.text = GameController.level + " lvl";
        cashCounter.text = string.Empty + GameController.cash + string.Empty;
        ccCounter.text = string.Empty + GameController.cc + string.Empty;

        // Progress inside the current level: with thresholds of 100 and 250 and 160 experience,
        // this shows 60/150 and the bar scales to 0.4.
        int currentLevelExp = GameController.experience - GameController.LevelToExperience(GameController.level);
        int neededForNextLavelExp = GameController.LevelToExperience(GameController.level + 1) - GameController.LevelToExperience(GameController.level);

        expCounter.text = currentLevelExp + "/" + neededForNextLavelExp + " EXP";
        expBar.transform.localScale = new Vector3((float) currentLevelExp / (float) neededForNextLavelExp, 1, 1);

        // The debug experience button stays visible only when GameController is in debug mode.
        if (addExpGuiButton != null && !GameController.instance.isDebug)
        {
            addExpGuiButton.SetActive(false);
        }
    }

    private void AddDebugExp()
    {
        // Grants 40 plus a twentieth of the current level's threshold; a threshold of 200 gives
        // 50.
        GameController.AddExperience(40 + GameController.LevelToExperience(GameController.level) / 20);
    }

    private void AddDebugCash()
    {
        GameController.cash += 1000;
    }

    private void AddDebugCC()
    {
        GameController.cc += 100;
    }

    private void OnOpenShopButton()
    {
        // Calls OnActivate directly on the first GetCoinsGuiWindow found in the scene.
        var getCoinsSc = FindObjectOfType<GetCoinsGuiWindow>();
        getCoinsSc.OnActivate();
    }
}
