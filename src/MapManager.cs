/*
 * Chooses, once in Awake, which map set is live: the ice event set when ShouldShowIceArt says so,
 * otherwise the set at the saved theme's index. Each set is a pooling manager, course manager,
 * table start and shop tower. The chosen ones are kept for the getters, and the rest are
 * deactivated. The grass material's texture is switched to match. ChangeMap only flips and saves
 * the theme; the sets are picked again only when Awake next runs.
 */
using UnityEngine;
using DG.Tweening;

// This script serves as a launching pad for everything within the current map
// Each map has multiple poolingManager, tableStart and Course elements that can all
// be managed from here
public class MapManager : MonoBehaviour
{

    /// <summary>
    /// When true, Awake leaves the active state of courseManagerList entries untouched.
    /// </summary>
    public bool disableCourseManagerForTesting = false;

    /// <summary>
    /// These four arrays are parallel: Awake walks poolManagerList.Length and reads the same index
    /// from each, so the other three must be at least that long.
    /// </summary>
    public PoolingManager[] poolManagerList;
    public CourseManager[] courseManagerList;
    public ShopTowerManager[] shopTowerList;
    public TableGroupManager[] tableStartList;
    public Material grassMaterial;
    /// <summary>
    /// Indexed by the theme's integer value, one texture per theme.
    /// </summary>
    public Texture[] mapMaterialTexture;

    // Special events stuff for ice theme
    public SpecialEvent.Type iceTriggerEvent;
    /// <summary>
    /// Wearing any of these main costumes also selects the ice art, but only while some special
    /// event is live.
    /// </summary>
    public Costume.ID[] iceTriggerCostumeList;
    public PoolingManager icePoolManager;
    public CourseManager iceCourseManager;
    public ShopTowerManager iceShopTowerValley;
    public ShopTowerManager iceShopTowerDungeon;
    public TableGroupManager iceTableStart;
    public SpecialEventManager specialEventInstance;
    public Texture iceMapMaterialTexture;


    private PoolingManager currentPoolingManager;
    private CourseManager currentCourseManager;
    public ShopTowerManager currentShopTowerManager;
    private TableGroupManager currentTableStart;

    public Themes.Name themeName { get; set; }

    private void Awake()
    {
        if (ShouldShowIceArt())
        {
            for (int i = 0; i < poolManagerList.Length; i++)
            {
                poolManagerList[i].gameObject.SetActive(false);
                if (!this.disableCourseManagerForTesting)
                {
                    courseManagerList[i].gameObject.SetActive(false);
                }
                tableStartList[i].gameObject.SetActive(false);
                shopTowerList[i].gameObject.SetActive(false);
            }

            currentPoolingManager = icePoolManager;
            currentCourseManager = iceCourseManager;
            currentTableStart = iceTableStart;
            // Any saved theme other than Valley picks the dungeon ice shop tower.
            themeName = (Themes.Name)PlayerPrefs.GetInt("MapPreference", (int)Themes.Name.Valley);
            if (themeName == Themes.Name.Valley)
            {
                currentShopTowerManager = iceShopTowerValley;
            }
            else
            {
                currentShopTowerManager = iceShopTowerDungeon;
            }

            currentPoolingManager.gameObject.SetActive(true);
            currentCourseManager.gameObject.SetActive(true);
            currentTableStart.gameObject.SetActive(true);
            currentShopTowerManager.gameObject.SetActive(true);

            grassMaterial.SetTexture("_MainTex", iceMapMaterialTexture);
        }
        else
        {
            // Get the saved map preference and load it
            themeName = (Themes.Name)PlayerPrefs.GetInt("MapPreference", (int)Themes.Name.Valley);

            for (int i = 0; i < poolManagerList.Length; i++)
            {
                // Example: a saved value of 1 makes index 1 of each array current and active, and
                // every other index inactive.
                if (i == (int)themeName)
                {
                    currentPoolingManager = poolManagerList[i];
                    currentCourseManager = courseManagerList[i];
                    currentTableStart = tableStartList[i];
                    currentShopTowerManager = shopTowerList[i];
                }

                poolManagerList[i].gameObject.SetActive(i == (int)themeName);
                if (!this.disableCourseManagerForTesting)
                {
                    courseManagerList[i].gameObject.SetActive(i == (int)themeName);
                }
                tableStartList[i].gameObject.SetActive(i == (int)themeName);
                shopTowerList[i].gameObject.SetActive(i == (int)themeName);
            }

            grassMaterial.SetTexture("_MainTex", mapMaterialTexture[(int)themeName]);
        }
    }

    private bool ShouldShowIceArt()
    {
        // Show event version if the event is currently active
        SpecialEventController liveSpecialEvent = specialEventInstance.GetLiveSpecialEvent();
        // With no live event it returns false before the costume list is checked.
        if (liveSpecialEvent == null)
        {
            return false;
        }
        if (liveSpecialEvent.specialEvent == iceTriggerEvent && liveSpecialEvent.isEventActive)
        {
            return true;
        }

        // Show Holiday Event version if any of the cosmetic packs are in use.
        for (int i = 0; i < iceTriggerCostumeList.Length; i++)
        {
            if (CostumeManager.GetMainCostumeID() == iceTriggerCostumeList[i])
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// From Dungeon this is always true. From any other theme it needs the tower on GameManager's
    /// shopTowerInstance to be fully upgraded, which is not necessarily the current shop tower.
    /// </summary>
    public bool AbleToSwitchMap()
    {
        // Switching away from the dungeon map is always allowed.
        if (themeName == Themes.Name.Dungeon)
        {
            return true;
        }

        // Otherwise switching requires the shop tower to be fully upgraded
        if (GameManager.instance.shopTowerInstance.IsTowerFullyUpgraded())
        {
            return true;
        }

        return false;
    }

    void Start()
    {
        // Relies on Awake having set currentTableStart; if the saved theme matched no index, it is
        // still null here.
        currentTableStart.UpdateGrassColor();
    }


    public void ChangeMap()
    {
        if (themeName == Themes.Name.Valley)
        {
            themeName = Themes.Name.Dungeon;
        }
        else
        {
            themeName = Themes.Name.Valley;
        }
        // Saved under the same key Awake reads, so the new theme is used the next time Awake runs.
        PlayerPrefs.SetInt("MapPreference", (int)themeName);
    }

    public PoolingManager GetPoolingManager()
    {
        return this.currentPoolingManager;
    }

    public CourseManager GetCourseManager()
    {
        return this.currentCourseManager;
    }

    public ShopTowerManager GetShopTowerManager()
    {
        return this.currentShopTowerManager;
    }
}
