// The run's parts: the player ball's rolling, the HUD's pooled pop-ups, the continue menu and
// the new hat's page.
using System.Linq;
using UnityEngine;

public static partial class Scene
{
    static void RunParts()
    {
        // Prefabs are assets: the managers kept over a scene load still use them.
        Object.DontDestroyOnLoad(assets.gameObject);
        // The player ball rolls to a stop, as its physics material makes it do.
        ((PlayerController)shared[typeof(PlayerController)]).gameObject.AddComponent<Rigidbody>().drag = 1;
        CanvasManager canvas = (CanvasManager)shared[typeof(CanvasManager)];
        canvas.extraLifePrefab = Prefab<CanvasGroup>("ExtraLife");
        canvas.extraLifePrefab.gameObject.AddComponent<ExtraLifeController>();
        canvas.rewardingTextPrefab = Prefab<RewardingTextController>("RewardingText");
        canvas.rewardingTextPrefab.gameObject.AddComponent<CanvasGroup>();
        // Three continues a run: 3, 2, then 1 shot back; gems cost 10 more each time.
        canvas.continueMenuInstance = Child<ContinueMenuController>(canvas, "ContinueMenu");
        canvas.continueMenuInstance.extraLifeAmount = new[] { 3, 2, 1 };
        canvas.continueMenuInstance.baseGemCost = 10;
        // The new hat's page animates its eight parts.
        canvas.unlockCostumePageInstance = Child<UnlockPageController>(canvas, "UnlockHatPage");
        canvas.unlockCostumePageInstance.objects = Enumerable.Range(0, 8).Select(i => Make("Part" + i, canvas.unlockCostumePageInstance.transform).GetComponent<RectTransform>()).ToArray();
    }
}
