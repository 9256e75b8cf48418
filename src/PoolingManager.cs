/*
 * Builds and serves object pools for thirteen categories of game objects, each set up in the
 * inspector as a pooling-controller prefab, an array of object prefabs and a parallel array of
 * pool sizes. Awake walks the categories in turn. For every object prefab it instantiates one
 * controller under this object, hands it that prefab and its size, and keeps the controllers in a
 * per-category list in prefab order. Getters then pick a controller by enum value or at random and
 * return whatever its GetPooledObject gives. The lists exist only after Awake, so calls made
 * before it would hit a null list.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolingManager : MonoBehaviour
{
    #region BallTarget

    [Header("BallTarget")]
    public PoolingController ballPoolingPrefab;

    /// <summary>
    /// These are parallel arrays: ballTargetPoolAmount[i] is the pool size for ballTargetPrefab[i].
    /// The amount array must be at least as long as the prefab array, since the setup loop indexes
    /// it with the prefab index; extra entries are never read. The same pairing holds for every
    /// category below.
    /// </summary>
    public GameObject[] ballTargetPrefab;
    public int[] ballTargetPoolAmount;

    /// <summary>
    /// Holds one controller per ball target prefab, at the same index as that prefab, which is what
    /// lets the typed and random getters index it by prefab position.
    /// </summary>
    private List<PoolingController> ballTargetPoolList;

    #endregion

    #region Pickup

    [Space]
    [Header("Pickup")]
    public PoolingController pickupPoolingPrefab;

    public GameObject[] pickupPrefab;
    public int[] pickupPoolAmount;

    /// <summary>
    /// GetRandomPooledPickup reads only indices 0 and 1 of this list, so it needs at least two
    /// pickup prefabs.
    /// </summary>
    private List<PoolingController> pickupPoolList;

    #endregion

    #region Enemy

    [Space]
    [Header("Enemy")]
    public PoolingController enemyPoolingPrefab;

    public GameObject[] enemyPrefab;
    public int[] enemyPoolAmount;

    private List<PoolingController> enemyPoolList;

    #endregion

    #region ArtWall

    [Space]
    [Header("ArtWall")]
    public PoolingController artWallPoolingPrefab;

    public GameObject[] artWallPrefab;
    public int[] artWallPoolAmount;

    private List<PoolingController> artWallPoolList;

    #endregion

    #region ArtWallPocket

    [Space]
    [Header("ArtWallPocket")]
    public PoolingController artWallPocketPoolingPrefab;

    public GameObject[] artWallPocketPrefab;
    public int[] artWallPocketPoolAmount;

    private List<PoolingController> artWallPocketPoolList;

    #endregion

    #region ArtWallAngle

    [Space]
    [Header("ArtWallAngle")]
    public PoolingController artWallAnglePoolingPrefab;

    public GameObject[] artWallAnglePrefab;
    public int[] artWallAnglePoolAmount;

    private List<PoolingController> artWallAnglePoolList;

    #endregion

    #region ArtWallShort

    [Space]
    [Header("ArtWallShort")]
    public PoolingController artWallShortPoolingPrefab;

    public GameObject[] artWallShortPrefab;
    public int[] artWallShortPoolAmount;

    private List<PoolingController> artWallShortPoolList;

    #endregion

    #region ArtWallCave

    [Space]
    [Header("ArtWallCave")]
    public PoolingController artWallCavePoolingPrefab;

    public GameObject[] artWallCavePrefab;
    public int[] artWallCavePoolAmount;

    private List<PoolingController> artWallCavePoolList;

    #endregion

    #region ArtWallPocketAngle

    [Space]
    [Header("ArtWallPocketAngle")]
    public PoolingController artWallPocketAnglePoolingPrefab;

    public GameObject[] artWallPocketAnglePrefab;
    public int[] artWallPocketAnglePoolAmount;

    private List<PoolingController> artWallPocketAnglePoolList;

    #endregion

    #region ArtFence

    [Space]
    [Header("ArtFence")]
    public PoolingController artFencePoolingPrefab;

    public GameObject[] artFencePrefab;
    public int[] artFencePoolAmount;

    private List<PoolingController> artFencePoolList;

    #endregion

    #region ArtWallCaveShort

    [Space]
    [Header("ArtWallCaveShort")]
    public PoolingController artWallCaveShortPoolingPrefab;

    public GameObject[] artWallCaveShortPrefab;
    public int[] artWallCaveShortPoolAmount;

    private List<PoolingController> artWallCaveShortPoolList;

    #endregion

    #region Deco

    [Space]
    [Header("Deco")]
    public PoolingController decoPoolingPrefab;

    public GameObject[] decoPrefab;
    public int[] decoPoolAmount;

    private List<PoolingController> decoPoolList;

    #endregion

    #region BigDeco

    [Space]
    [Header("BigDeco")]
    public PoolingController bigDecoPoolingPrefab;

    public GameObject[] bigDecoPrefab;
    public int[] bigDecoPoolAmount;

    private List<PoolingController> bigDecoPoolList;

    #endregion

    /// <summary>
    /// Pools are built in Awake so they already exist when other scripts ask for objects in Start.
    /// </summary>
    void Awake()
    {
        // Each call reads and writes only its own category's fields, so reordering them changes
        // just the order in which controllers are added as children of this transform.
        StartPoolingBallTarget();
        StartPoolingPickup();
        StartPoolingEnemy();
        StartPoolingArtWall();
        StartPoolingArtWallPocket();
        StartPoolingArtWallAngle();
        StartPoolingArtWallShort();
        StartPoolingArtWallCave();
        StartPoolingArtWallPocketAngle();
        StartPoolingArtFence();
        StartPoolingArtWallCaveShort();
        StartPoolingDeco();
        StartPoolingBigDeco();
    }

    void StartPoolingBallTarget()
    {
        ballTargetPoolList = new List<PoolingController>();
        // Runs once per prefab. An empty prefab array leaves the list empty, and a getter for that
        // category then indexes 0 on the empty list and throws.
        for (int i = 0; i < ballTargetPrefab.Length; i++)
        {
            // A separate controller instance per prefab, parented here so all pools sit under this
            // manager's transform.
            var pooling = Instantiate(ballPoolingPrefab, transform);
            pooling.StartPoolingObject(ballTargetPrefab[i], ballTargetPoolAmount[i]);
            ballTargetPoolList.Add(pooling);
        }
    }

    /// <summary>
    /// The enum value is used directly as the list index, so Ball.Type members must be declared in
    /// the same order as ballTargetPrefab in the inspector. A value of 2 reads the third
    /// controller, which pools ballTargetPrefab[2].
    /// </summary>
    public GameObject GetPooledBallTarget(Ball.Type ballType)
    {
        return ballTargetPoolList[(int)ballType].GetPooledObject();
    }

    public GameObject GetRandomPooledBallTarget()
    {
        // The integer overload of Random.Range excludes its maximum, so with three prefabs it
        // returns 0, 1 or 2 with equal chance. The prefab count equals the list count because
        // setup adds one controller per prefab.
        return ballTargetPoolList[Random.Range(0, ballTargetPrefab.Length)].GetPooledObject();
    }

    void StartPoolingPickup()
    {
        pickupPoolList = new List<PoolingController>();
        for (int i = 0; i < pickupPrefab.Length; i++)
        {
            var pooling = Instantiate(pickupPoolingPrefab, transform);
            pooling.StartPoolingObject(pickupPrefab[i], pickupPoolAmount[i]);
            pickupPoolList.Add(pooling);
        }
    }

    public GameObject GetPooledPickup(Pickup.Type pickupType)
    {
        return pickupPoolList[(int)pickupType].GetPooledObject();
    }

    public GameObject GetRandomPooledPickup()
    {
        // The float overload includes both ends, so val lies in [0, 1].
        float val = Random.Range(0.0f, 1.0f);

        int type = 0;
        // About one draw in five takes pool 1: val 0.15 gives type 1, while val 0.7 keeps type 0.
        // A value of exactly 0.2 also goes to pool 1.
        if (val <= 0.2f)
        {
            type = 1;
        }

        // Pickup prefabs past index 1 are never returned here; they are reachable only through
        // GetPooledPickup.
        return pickupPoolList[type].GetPooledObject();
    }

    void StartPoolingEnemy()
    {
        enemyPoolList = new List<PoolingController>();
        for (int i = 0; i < enemyPrefab.Length; i++)
        {
            var pooling = Instantiate(enemyPoolingPrefab, transform);
            pooling.StartPoolingObject(enemyPrefab[i], enemyPoolAmount[i]);
            enemyPoolList.Add(pooling);
        }
    }

    /// <summary>
    /// Same enum-to-index rule as GetPooledBallTarget: Enemy.Type order must match enemyPrefab
    /// order.
    /// </summary>
    public GameObject GetPooledEnemy(Enemy.Type enemyType)
    {
        return enemyPoolList[(int)enemyType].GetPooledObject();
    }

    public GameObject GetRandomPooledEnemy()
    {
        // Uniform over all enemy prefabs, indices 0 to enemyPrefab.Length - 1.
        return enemyPoolList[Random.Range(0, enemyPrefab.Length)].GetPooledObject();
    }

    void StartPoolingArtWall()
    {
        artWallPoolList = new List<PoolingController>();
        for (int i = 0; i < artWallPrefab.Length; i++)
        {
            var pooling = Instantiate(artWallPoolingPrefab, transform);
            pooling.StartPoolingObject(artWallPrefab[i], artWallPoolAmount[i]);
            artWallPoolList.Add(pooling);
        }
    }

    /// <summary>
    /// ArtWall.Type values index artWallPoolList directly, so their order must follow
    /// artWallPrefab.
    /// </summary>
    public GameObject GetPooledArtWall(ArtWall.Type artWallType)
    {
        return artWallPoolList[(int)artWallType].GetPooledObject();
    }

    public GameObject GetRandomPooledArtWall()
    {
        return artWallPoolList[Random.Range(0, artWallPrefab.Length)].GetPooledObject();
    }

    void StartPoolingArtWallPocket()
    {
        artWallPocketPoolList = new List<PoolingController>();
        for (int i = 0; i < artWallPocketPrefab.Length; i++)
        {
            var pooling = Instantiate(artWallPocketPoolingPrefab, transform);
            pooling.StartPoolingObject(artWallPocketPrefab[i], artWallPocketPoolAmount[i]);
            artWallPocketPoolList.Add(pooling);
        }
    }

    /// <summary>
    /// The pocket category has only this random getter, and each of its prefabs has an equal
    /// chance.
    /// </summary>
    public GameObject GetRandomPooledArtWallPocket()
    {
        return artWallPocketPoolList[Random.Range(0, artWallPocketPrefab.Length)].GetPooledObject();
    }

    void StartPoolingArtWallAngle()
    {
        artWallAnglePoolList = new List<PoolingController>();
        for (int i = 0; i < artWallAnglePrefab.Length; i++)
        {
            var pooling = Instantiate(artWallAnglePoolingPrefab, transform);
            pooling.StartPoolingObject(artWallAnglePrefab[i], artWallAnglePoolAmount[i]);
            artWallAnglePoolList.Add(pooling);
        }
    }

    /// <summary>
    /// Uses ArtWall.AngleType, not ArtWall.Type, as the index into the angle pools, so that enum's
    /// order must follow artWallAnglePrefab. This category has no random getter.
    /// </summary>
    public GameObject GetPooledArtWallAngleWithType(ArtWall.AngleType angleType)
    {
        return artWallAnglePoolList[(int)angleType].GetPooledObject();
    }

    void StartPoolingArtWallShort()
    {
        artWallShortPoolList = new List<PoolingController>();
        for (int i = 0; i < artWallShortPrefab.Length; i++)
        {
            var pooling = Instantiate(artWallShortPoolingPrefab, transform);
            pooling.StartPoolingObject(artWallShortPrefab[i], artWallShortPoolAmount[i]);
            artWallShortPoolList.Add(pooling);
        }
    }

    /// <summary>
    /// Uniform pick over the short wall prefabs, following the same pattern as the other random
    /// getters.
    /// </summary>
    public GameObject GetRandomPooledArtWallShort()
    {
        return artWallShortPoolList[Random.Range(0, artWallShortPrefab.Length)].GetPooledObject();
    }

    void StartPoolingArtWallCave()
    {
        artWallCavePoolList = new List<PoolingController>();
        for (int i = 0; i < artWallCavePrefab.Length; i++)
        {
            var pooling = Instantiate(artWallCavePoolingPrefab, transform);
            pooling.StartPoolingObject(artWallCavePrefab[i], artWallCavePoolAmount[i]);
            artWallCavePoolList.Add(pooling);
        }
    }

    /// <summary>
    /// Uniform over the cave wall prefabs. The count comes from artWallCavePrefab, which matches
    /// the list length once setup has finished.
    /// </summary>
    public GameObject GetRandomPooledArtWallCave()
    {
        return artWallCavePoolList[Random.Range(0, artWallCavePrefab.Length)].GetPooledObject();
    }

    void StartPoolingArtWallPocketAngle()
    {
        artWallPocketAnglePoolList = new List<PoolingController>();
        for (int i = 0; i < artWallPocketAnglePrefab.Length; i++)
        {
            var pooling = Instantiate(artWallPocketAnglePoolingPrefab, transform);
            pooling.StartPoolingObject(artWallPocketAnglePrefab[i], artWallPocketAnglePoolAmount[i]);
            artWallPocketAnglePoolList.Add(pooling);
        }
    }

    /// <summary>
    /// Each pocket-angle prefab is equally likely; unlike the angle walls, this category has no
    /// typed getter.
    /// </summary>
    public GameObject GetRandomPooledArtWallPocketAngle()
    {
        return artWallPocketAnglePoolList[Random.Range(0, artWallPocketAnglePrefab.Length)].GetPooledObject();
    }

    void StartPoolingArtFence()
    {
        artFencePoolList = new List<PoolingController>();
        for (int i = 0; i < artFencePrefab.Length; i++)
        {
            var pooling = Instantiate(artFencePoolingPrefab, transform);
            pooling.StartPoolingObject(artFencePrefab[i], artFencePoolAmount[i]);
            artFencePoolList.Add(pooling);
        }
    }

    /// <summary>
    /// Fence pieces are available only at random, with one prefab index drawn per call.
    /// </summary>
    public GameObject GetRandomPooledArtFence()
    {
        return artFencePoolList[Random.Range(0, artFencePrefab.Length)].GetPooledObject();
    }

    void StartPoolingArtWallCaveShort()
    {
        artWallCaveShortPoolList = new List<PoolingController>();
        for (int i = 0; i < artWallCaveShortPrefab.Length; i++)
        {
            var pooling = Instantiate(artWallCaveShortPoolingPrefab, transform);
            pooling.StartPoolingObject(artWallCaveShortPrefab[i], artWallCaveShortPoolAmount[i]);
            artWallCaveShortPoolList.Add(pooling);
        }
    }

    /// <summary>
    /// Draws a new index on every call, so consecutive calls can return objects from the same pool.
    /// </summary>
    public GameObject GetRandomPooledArtWallCaveShort()
    {
        return artWallCaveShortPoolList[Random.Range(0, artWallCaveShortPrefab.Length)].GetPooledObject();
    }

    void StartPoolingDeco()
    {
        decoPoolList = new List<PoolingController>();
        for (int i = 0; i < decoPrefab.Length; i++)
        {
            var pooling = Instantiate(decoPoolingPrefab, transform);
            pooling.StartPoolingObject(decoPrefab[i], decoPoolAmount[i]);
            decoPoolList.Add(pooling);
        }
    }

    /// <summary>
    /// Deco pools are chosen uniformly; the pool sizes in decoPoolAmount do not weight the choice.
    /// </summary>
    public GameObject GetRandomPooledDeco()
    {
        return decoPoolList[Random.Range(0, decoPrefab.Length)].GetPooledObject();
    }

    void StartPoolingBigDeco()
    {
        bigDecoPoolList = new List<PoolingController>();
        for (int i = 0; i < bigDecoPrefab.Length; i++)
        {
            var pooling = Instantiate(bigDecoPoolingPrefab, transform);
            pooling.StartPoolingObject(bigDecoPrefab[i], bigDecoPoolAmount[i]);
            bigDecoPoolList.Add(pooling);
        }
    }

    public GameObject GetRandomPooledBigDeco()
    {
        // This is the last category set up in Awake. As with the others, the result is exactly
        // what the chosen controller's GetPooledObject returns.
        return bigDecoPoolList[Random.Range(0, bigDecoPrefab.Length)].GetPooledObject();
    }
}
