// The scene's objects and data, in their plainest working form.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    static void BuildScene()
    {
        Root<EventManager>("EventManager");
        Sound();
        Costumes();
        Characters();
        Root<Purchaser>("Purchaser");
        Root<FirstTimeFlowManager>("FirstTimeFlowManager");
        Root<MapManager>("MapManager");
        GameManager gm = Root<GameManager>("GameManager");
        gm.startingLife = 5;
        gm.maxLife = 5;
        Root<MissionManager>("MissionManager");
        Root<CustomerOrderManager>("CustomerOrderManager");
    }

    static void Sound()
    {
        SoundManager sound = Root<SoundManager>("SoundManager");
    }

    static void Costumes()
    {
        CostumeManager cm = Root<CostumeManager>("CostumeManager");
        cm.costumeInfoPrefab = Prefab<CostumeInfo>("CostumeInfo");
    }

    static void Characters()
    {
        CharacterManager cm = Root<CharacterManager>("CharacterManager");
    }
}
