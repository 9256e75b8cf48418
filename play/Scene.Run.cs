// The run's parts: the camera, the player ball's rolling, the HUD's pooled pop-ups, the continue menu and
// the new hat's page.
using System.Linq;
using UnityEngine;

public static partial class Scene
{
    /// <summary>A camera spot: a point and a downward tilt.</summary>
    static Transform CameraSpot(string name, Vector3 position, float tilt)
    {
        Transform t = Make(name, null).transform;
        t.position = position;
        t.rotation = Quaternion.Euler(tilt, 0, 0);
        return t;
    }

    static void RunParts()
    {
        // The player ball rolls to a stop, as its physics material makes it do; the aim preview casts its size.
        PlayerController player = (PlayerController)shared[typeof(PlayerController)];
        player.gameObject.AddComponent<Rigidbody>().drag = 1;
        player.aimRadius = 0.5f;
        // The camera where the scene puts it for the run (CameraInNormalMode's spot), looking down the table;
        // the main menu's marker is that spot. Awake takes the follow offsets from this layout: the camera
        // follows the player ball, and the invisible wall stands off screen behind it.
        CameraController cam = (CameraController)shared[typeof(CameraController)];
        cam.playerInstance = shared[typeof(PlayerController)].transform;
        cam.transform.position = new Vector3(0, 30, -20);
        cam.transform.rotation = Quaternion.Euler(55, 0, 0);
        cam.cameraPosForMainMenuTransform = CameraSpot("CameraPosForMainMenu", cam.transform.position, 55);
        cam.cameraPosForExteriorShopTransform = CameraSpot("CameraPosForExteriorShop", new Vector3(0, 12, -30), 15);
        cam.cameraPosForInteriorShopTransform = CameraSpot("CameraPosForInteriorShop", new Vector3(0, 4, -12), 10);
        cam.cameraPosForCharacterMenuTransform = CameraSpot("CameraPosForCharacterMenu", new Vector3(0, 3, -8), 10);
        cam.invisibleWallTransform = Make("InvisibleWall", null).transform;
        cam.invisibleWallTransform.position = new Vector3(0, 0, -25);
        CanvasManager canvas = (CanvasManager)shared[typeof(CanvasManager)];
        // The shots HUD that follows the player ball: one panel, faded in and out as a whole.
        canvas.shotsCanvasGroup = Child<CanvasGroup>(canvas, "ShotsHUD");
        canvas.lifeHolderTransform = canvas.shotsCanvasGroup.GetComponent<RectTransform>();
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
