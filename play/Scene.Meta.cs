// The meta parts: what the event's hat and character rewards give, the event panel's three
// rewards, the free gift's wait and the gem price of its continue, the collection panel's
// characters, the new character page's parts, the shop canvas's character menu and the capsule
// page's flash.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    static void MetaParts()
    {
        CostumeManager costumes = (CostumeManager)shared[typeof(CostumeManager)];
        CharacterManager characters = (CharacterManager)shared[typeof(CharacterManager)];
        ((RewardHat)worldCup.eventRewardList[1]).costumeInfoToReward = costumes.costumeList[12];
        ((RewardCharacter)worldCup.eventRewardList[2]).characterInfoToReward = characters.characterList[6];
        CanvasManager canvas = (CanvasManager)shared[typeof(CanvasManager)];
        EventPanelController panel = canvas.eventPanelList[0].GetComponent<EventPanelController>();
        panel.measurementDescription = "Soccer balls";
        panel.rewardObjList = worldCup.eventRewardList.Select(r => Make(r.name, panel.transform)).ToArray();
        panel.rewardTextList = panel.rewardObjList.Select(r => Make("rewardText", r.transform).AddComponent<Text>()).ToArray();
        panel.progressTextList = panel.rewardObjList.Select(r => Make("requirementText", r.transform).AddComponent<Text>()).ToArray();
        canvas.freeGiftInstance = Child<FreeGiftController>(canvas, "FreeGift");
        canvas.freeGiftInstance.freeGiftInEverySeconds = 3600;
        canvas.continueFreeGiftInstance = Child<ContinueFreeGiftMenuController>(canvas, "ContinueFreeGift");
        canvas.continueFreeGiftInstance.gemCost = 5;
        UnlockCharacterPageController unlockPage = canvas.unlockCharacterPageInstance = Child<UnlockCharacterPageController>(canvas, "UnlockCharacterPage");
        unlockPage.objects = Enumerable.Range(0, 7).Select(i => Make("Part" + i, unlockPage.transform).GetComponent<RectTransform>()).ToArray();
        canvas.characterPanelInstance = Share(Child<CharacterPanelController>(canvas, "CharacterPanel"));
        canvas.characterPanelInstance.characterBallList = characters.characterList;
        CapsuleUnlockingController capsules = (CapsuleUnlockingController)shared[typeof(CapsuleUnlockingController)];
        capsules.FX = Make("FX", capsules.transform);
        capsules.FX.AddComponent<Image>();
        Child<CharacterMenuController>((CanvasMenuManager)shared[typeof(CanvasMenuManager)], "CharacterMenu");
    }
}
