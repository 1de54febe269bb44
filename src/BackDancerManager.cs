/*
 * Spawns dancing visitor characters for the current theme and wires each to lands, a coin handler
 * and a tempo-based animation speed. Init must run first: it clears the played-visitor record,
 * computes the speed from the music BPM, finds the two parent transforms and then builds the
 * visitors. CreateVisitors walks the player's owned structures, keeps the first one per slot in
 * the current theme, and for each owned item whose required slot is equipped spawns visitors
 * through CreateVisitorProcess. Items of transform_type 4 also spawn non-visitor characters on
 * normal land 2 that carry no coin cost.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackDancerManager : MonoBehaviour
{
    const string _humanPath = "Prefabs/InGameVisitor/VisitorPrefab";
    const string _nmLandPath = "Prefabs/InGameVisitor/Area_Land_{0}";
    const string _fvLandPath = "Prefabs/InGameVisitor/Area_Land_fv";
    const string _parentName_Human = "InstantiateParent_Human";
    const string _parentName_Land = "InstantiateParent_Land";

    const string str_coin_fever_time = "coin_fever_time";
    const string str_fever_dancing_light = "fever_dancing_light";

    Transform _parent_Human;
    Transform _parent_Land;
    /// <summary>
    /// Number of extra characters spawned for each transform_type 4 item.
    /// </summary>
    int _animal_pool = 1;
    /// <summary>
    /// Flips after each spawned visitor, so through getCreateArea visitors go on normal land 1,
    /// then 0, then 1, and so on.
    /// </summary>
    bool isRight = true;
    /// <summary>
    /// Slots already handled in this pass; only the first matching structure per slot spawns
    /// anything.
    /// </summary>
    List<int> EquipmentedSlotNumber = new List<int>();

    public string dataCollectionName;

    public Retro_Human.GetCoinHandler _handler;
    private Land _normal_Land;
    private Land _fever_Land;
    private float _calcedAnimationSpeed;

    public void Init(Retro_Human.GetCoinHandler handler = null)
    {
        // Cleared before spawning because CreateVisitorProcess adds one record per visitor
        // created.
        DataManager.inst.playedVisitordatas.Clear();

        _calcedAnimationSpeed = getCalcAnimationSpeed();

        if (handler != null) _handler = handler;
        else
            Debug.LogError("########## Null Handler ###########");

        _parent_Human = transform.Find(_parentName_Human);
        _parent_Land = transform.Find(_parentName_Land);

        CreateVisitors();
    }

    public void Pause()
    {
        Retro_MessageDispatcher.Instance.QuickPauseState(true);
    }

    public void Resume()
    {
        Retro_MessageDispatcher.Instance.QuickPauseState(false);
    }

    int getCreateArea { get { return (isRight == false) ? 0 : 1; } }

    void CreateVisitors()
    {
        if (EquipmentedSlotNumber.Count > 0)
            EquipmentedSlotNumber.Clear();

        var datas = ReceivedData.inst.myData.myStructs;

        var collection1 = AssetLoadManager.inst.loaderAtlas.collectionData_BG_ITEM[1];
        var collection2 = AssetLoadManager.inst.loaderVisitor.collectionData_Visitors;
        
        for (int d = 0; d < datas.Count; d++)
        {
            var structData = ReceivedData.getStructData( datas[d].struct_idx );
            if (structData == null)
                continue;
            // 현재 테마가 아닌경우 패스
            if (structData.used_theme != DataManager.inst.themeIdx)
                continue;
            
            var g = structData.item_info;
            if (g == null || g.Count < 1)
                continue;

            bool flag = false;
            // The slot is recorded before its items are checked, so it stays taken even if none of
            // its items spawn.
            for (int a = 0; a < EquipmentedSlotNumber.Count; a++)
            {
                if (structData.slot_number != EquipmentedSlotNumber[a])
                    continue;

                flag = true;
                break;
            }

            if (flag)
                continue;

            EquipmentedSlotNumber.Add(structData.slot_number);
            for (int b = 0; b < structData.item_info.Count; b++)
            {
                var info = structData.item_info[b];
                if (!ReceivedData.inst.myData.ExistItem(structData.slot_number, info.item_idx))
                    continue;

                // need_slot belongs to the structure, so this check gives the same answer for
                // every item of that structure.
                if (!ReceivedData.inst.myData.getEquipmentStateCheck(structData.need_slot))
                {
                    Debug.Log("data.struct_idx: " + structData.struct_idx + "\n" + "not equipmented require item.\n" + "need slot is :" + structData.need_slot);
                    continue;
                }

                if (info.transform_type == 4)
                {
                    for (int c = 0; c < this._animal_pool; c++)
                    {
                        Retro_Human r = (Instantiate(Resources.Load(_humanPath) as GameObject) as GameObject).GetComponent<Retro_Human>();
                        r.humanSprite.SetSprite(collection1, info.image_asset);
                        r.lightSprite.SetSprite(collection2, str_fever_dancing_light);
                        r.coinSprite_0.SetSprite(collection2, str_coin_fever_time);
                        r.coinSprite_1.SetSprite(collection2, str_coin_fever_time);
                        // These characters use the item image from the BG_ITEM atlas, do not break
                        // land in fever mode, and get coin cost 0 with cooldown 100.
                        this.SetInstantiate(r, CreateInstantiate__Land(false, 2), CreateInstantiate__Land(true, 2), false, 0, 100f, 1);
                    }
                }
                // Runs for every item that passed the checks, transform_type 4 included.
                CreateVisitorProcess(info);
            }
        }
    }

    void CreateVisitorProcess(L_StructInfo info)
    {
        for (int a = 0; a < info.visitor_count; a++)
        {
            // A grade with no visitor data only logs, so fewer than visitor_count visitors may
            // appear and isRight does not flip for it.
            VisitorData visitorData = ReceivedData.inst.gameConfig.getVisitor(info.grade);
            var collection = AssetLoadManager.inst.loaderVisitor.collectionData_Visitors;
            if (visitorData == null)
            {
                Debug.Log("ERROR: Visitor is null. grade is " + info.grade);
            }
            else
            {
                Retro_Human r = (Instantiate(Resources.Load(_humanPath) as GameObject) as GameObject).GetComponent<Retro_Human>();
                r.humanSprite.SetSprite(collection, visitorData.image_asset);
                r.lightSprite.SetSprite(collection, str_fever_dancing_light);
                r.coinSprite_0.SetSprite(collection, str_coin_fever_time);
                r.coinSprite_1.SetSprite(collection, str_coin_fever_time);
                
                // gold_delay becomes the coin cooldown and gold_value the coin cost; the grade
                // doubles as the visitor index.
                float calced_delay = visitorData.gold_delay;
                float calced_value = visitorData.gold_value;

                SetInstantiate(r, CreateInstantiate__Land(false, getCreateArea), CreateInstantiate__Land(true, getCreateArea), true, calced_value, calced_delay, info.grade);
                DataManager.inst.addPlayedVisitorData( info.grade );
                this.isRight = !this.isRight;
            }
        }
    }

    /// <summary>
    /// Spawns three grade-1 visitors from a built-in structure entry, bypassing the ownership and
    /// slot checks.
    /// </summary>
    void CreateBasicPaymentVisitors()
    {
        L_StructInfo info = new L_StructInfo();
        info.grade = 1;
        info.visitor_count = 3;
        CreateVisitorProcess(info);
    }

    /// <summary>
    /// Returns the Land held by the shared land set, normal by index or the single fever land,
    /// without creating one; a null is logged and still returned.
    /// </summary>
    Land CreateInstantiate__Land(bool __isFeverLand, int landIndex)
    {

        Land l;
        if (!__isFeverLand)
        {
            l = AssetLoadManager.inst.loaderAtlas.landSet.lands_normal[landIndex];
        }
        else
        {
            l = AssetLoadManager.inst.loaderAtlas.landSet.land_fever;
        }

        if (l == null)
        {
            Debug.LogError("Failed Instantiate. Land.");
        }

        return l;
    }

    void SetInstantiate(Retro_Human __human, Land __nmland, Land __fvland, bool isVisitor = true, float coinCost = 0, float coinCoolDown = 100f, int __visitorIdx = 1)
    {
        // Parent and fever-mode flag are set before Init; land, handler, speed and coin values are
        // applied after it.
        __human.transform.parent = _parent_Human;
        __human.isBreakLand_inFeverMode = isVisitor;
        __human.Init();
        __human.SetLand(__nmland, __fvland);
        __human.SetCoinHandler(_handler);
        __human.SetAnimationSpeed(_calcedAnimationSpeed);
        __human.coinCost = coinCost;
        __human.actionTime_Coin = coinCoolDown;
        __human.visitorIdx = __visitorIdx;
    }
    
    float getCalcAnimationSpeed()
    {
        int currMusicBPM = GlobalVar.MusicBPM;
        // For example 150 BPM gives 1.25 and 90 BPM gives 0.75; dividing by a float literal keeps
        // the fraction.
        float speed = currMusicBPM / 120f; //팀장님께 전달받은 수식: BPM / 120

        Debug.LogWarning("-----------------------");
        Debug.LogWarning("Set AniSpeed: " + speed);
        Debug.LogWarning("bpm: " + currMusicBPM);
        Debug.LogWarning("-----------------------");

        return speed;
    }
}
