/*
 * Builds and switches the round's map by picking one of ten map prefabs, randomizing which of its
 * dynamic objects are shown, and placing item pickups and hide points on it. On the generating
 * side, MapGeneration draws a map index with Mapget and loads that map through Reset. It then
 * encodes a random subset of child indices plus the map index into a string, which it sends as
 * instantiation data of a networked "MapElement" scene object. Recive parses a string in that same
 * format, records the map in Type and LastMap, reloads it through Reset, updates camera, banner
 * text and music, and activates the listed children. ItemCreate and getHidePoint then read Type
 * and the fields Reset filled, so Reset must already have loaded the current map.
 */
using UnityEngine;

/// <summary>
/// Map indices 0 to 9 are used throughout in the order Office, House, Camp, Shop, Demolition,
/// Village, Dungeon, Cons, Street, Castle. Each index selects the prefab path "Map/&lt;index&gt;",
/// the matching fields below, and the same index after '@' in the encoded map string.
/// </summary>
public class MapManager : MonoBehaviour {
    /// <summary>
    /// Root object of each map, null until Reset first loads that map's prefab. Afterwards it is
    /// kept and only toggled active, so each prefab is instantiated at most once per MapManager.
    /// </summary>
    private GameObject Office;
    private GameObject House;
    private GameObject Camp;
    private GameObject Shop;
    private GameObject Demolition;
    private GameObject Village;
    private GameObject Dungeon;
    private GameObject Cons;
    private GameObject Street;
    private GameObject Castle;

    /// <summary>
    /// Filled by Reset on a map's first load with exactly two entries: index 0 is the Relocate
    /// component's DynamicItem and index 1 its DynamicETC. Group positions in the encoded string
    /// refer to these two slots. An array stays null for a map that was never loaded.
    /// </summary>
    private GameObject[] RelocateOffice;
    private GameObject[] RelocateHouse;
    private GameObject[] RelocateCamp;
    private GameObject[] RelocateShop;
    private GameObject[] RelocateDemolition;
    private GameObject[] RelocateVillage;
    private GameObject[] RelocateDungeon;
    private GameObject[] RelocateCons;
    private GameObject[] RelocateStreet;
    private GameObject[] RelocateCastle;

    /// <summary>
    /// Per-map base positions for ItemCreate, assigned from outside this class. Only the x and z of
    /// a chosen entry are used, and the array for the current Type needs at least one entry.
    /// </summary>
    public Vector3[] OfficeItem;
    public Vector3[] HouseItem;
    public Vector3[] CampItem;
    public Vector3[] ShopItem;
    public Vector3[] DemolitionItem;
    public Vector3[] VillageItem;
    public Vector3[] DungeonItem;
    public Vector3[] ConsItem;
    public Vector3[] StreetItem;
    public Vector3[] CastleItem;

    /// <summary>
    /// Parents whose children serve as hide points. Although they are public, Reset overwrites each
    /// one with the loaded map's Relocate.HidePoint transform when that map is first loaded.
    /// </summary>
    public Transform HidePointOffice;
    public Transform HidePointHouse;
    public Transform HidePointCamp;
    public Transform HidePointShop;
    public Transform HidePointDemolition;
    public Transform HidePointVillage;
    public Transform HidePointDungeon;
    public Transform HidePointCons;
    public Transform HidePointStreet;
    public Transform HidePointCastle;
    public Transform Temp;

    /// <summary>
    /// Index of the map currently shown. Recive writes it, and getHidePoint, ItemCreate and
    /// camerapoint read it.
    /// </summary>
    public int Type = 0;

    /// <summary>
    /// Indexed by Type in camerapoint, so it needs an entry for every map index that can be shown;
    /// only x and z are read.
    /// </summary>
    public Vector3[] HiderPoint;
    public Vector3[] HiderPoint2;
    public Vector3[] HiderPoint3;
    /// <summary>
    /// Music source that Recive restarts on every map change.
    /// </summary>
    public AudioSource AS;

    /// <summary>
    /// Four yaw angles in 90 degree steps, built by getHidePoint on its first call.
    /// </summary>
    private Vector3[] rote;
    /// <summary>
    /// Index of the last map received. It starts at -1 so the first draw in Mapget cannot match it.
    /// </summary>
    private int LastMap = -1;

    /// <summary>
    /// Returns the two-entry Relocate array for a map index. Any value other than 0 to 8, including
    /// negatives and 10 or more, falls through to the Castle array. The result is null for a map
    /// Reset has not loaded yet.
    /// </summary>
    public GameObject[] getObject(int type)  {
        if (type == 0)   {
            return RelocateOffice;
        }
        else if (type == 1) {
            return RelocateHouse;
        }
        else if (type == 2) {
            return RelocateCamp;
        }
        else if (type == 3) {
            return RelocateShop;
        }
        else if (type == 4) {
            return RelocateDemolition;
        }
        else if (type == 5) {
            return RelocateVillage;
        }
        else if (type == 6) {
            return RelocateDungeon;
        }
        else if (type == 7) {
            return RelocateCons;
        }
        else if (type == 8) {
            return RelocateStreet;
        }
        else {
            return RelocateCastle;
        }
    }

    /// <summary>
    /// Picks a random hide point child of the current map and gives it a random yaw of 0, 90, 180
    /// or 270 degrees before returning it. The rotation is written onto the child transform itself,
    /// so when two calls return the same child, the later rotation replaces the earlier one. Any
    /// Type other than 0 to 8 uses the Castle parent.
    /// </summary>
    public Transform getHidePoint() {   
        Transform t = null;
        // Built once on first use and reused by every later call.
        if (rote == null) {
            rote = new Vector3[4];
            rote[0] = new Vector3(0, 0, 0);
            rote[1] = new Vector3(0, 90f, 0);
            rote[2] = new Vector3(0, 180f, 0);
            rote[3] = new Vector3(0, 270f, 0);
        }
        if (Type == 0) {
            // Integer Random.Range excludes its upper bound, so with 5 children the index is 0 to
            // 4, and rote is indexed 0 to 3. The parent needs at least one child for GetChild to
            // succeed.
            t = HidePointOffice.GetChild(Random.Range(0,HidePointOffice.childCount));
            t.rotation = Quaternion.Euler(rote[Random.Range(0, 4)]);
            return t;
        } else if (Type == 1) {
            t = HidePointHouse.GetChild(Random.Range(0, HidePointHouse.childCount));
            t.rotation = Quaternion.Euler(rote[Random.Range(0, 4)]);
            return t;
        }
        else if (Type == 2) {
            t = HidePointCamp.GetChild(Random.Range(0, HidePointCamp.childCount));
            t.rotation = Quaternion.Euler(rote[Random.Range(0, 4)]);
            return t;
        }
        else if (Type == 3) {
            t = HidePointShop.GetChild(Random.Range(0, HidePointShop.childCount));
            t.rotation = Quaternion.Euler(rote[Random.Range(0, 4)]);
            return t;
        }
        else if (Type == 4) {
            t = HidePointDemolition.GetChild(Random.Range(0, HidePointDemolition.childCount));
            t.rotation = Quaternion.Euler(rote[Random.Range(0, 4)]);
            return t;
        }
        else if (Type == 5) {
            t = HidePointVillage.GetChild(Random.Range(0, HidePointVillage.childCount));
            t.rotation = Quaternion.Euler(rote[Random.Range(0, 4)]);
            return t;
        }
        else if (Type == 6) {
            t = HidePointDungeon.GetChild(Random.Range(0, HidePointDungeon.childCount));
            t.rotation = Quaternion.Euler(rote[Random.Range(0, 4)]);
            return t;
        }
        else if (Type == 7) {
            t = HidePointCons.GetChild(Random.Range(0, HidePointCons.childCount));
            t.rotation = Quaternion.Euler(rote[Random.Range(0, 4)]);
            return t;
        }
        else if (Type == 8) {
            t = HidePointStreet.GetChild(Random.Range(0, HidePointStreet.childCount));
            t.rotation = Quaternion.Euler(rote[Random.Range(0, 4)]);
            return t;
        }
        else {
            t = HidePointCastle.GetChild(Random.Range(0, HidePointCastle.childCount));
            t.rotation = Quaternion.Euler(rote[Random.Range(0, 4)]);
            return t;
        }
    }

    /// <summary>
    /// Spawns one random pickup near a random base point of the current map and parents it under
    /// the game's item container.
    /// </summary>
    public void ItemCreate() {
        Vector3[] items = null;
        if (Type == 0)  {
            items = OfficeItem;
        }
        else if (Type == 1) {
            items = HouseItem;
        }
        else if (Type == 2) {
            items = CampItem;
        }
        else if (Type == 3) {
            items = ShopItem;
        }
        else if (Type == 4) {
            items = DemolitionItem;
        }
        else if (Type == 5) {
            items = VillageItem;
        }
        else if (Type == 6) {
            items = DungeonItem;
        }
        else if (Type == 7) {
            items = ConsItem;
        }
        else if (Type == 8) {
            items = StreetItem;
        }
        else if (Type == 9) {
            items = CastleItem;
        }
        // Float Random.Range includes both ends. A base point of (10, 0, 5) therefore yields x
        // between 8 and 12 and z between 3 and 7, while the height is always 1.5 whatever the base
        // point's y.
        Vector3 p = items[Random.Range(0, items.Length)];
        Vector3 createPoint = new Vector3(p.x + Random.Range(-2f, 2f), 1.5f, p.z + Random.Range(-2f, 2f)); 

        // getmapItem loads the prefab from Resources on each call, and Instantiate places it at
        // the jittered point with no rotation.
        GameObject g = Instantiate(getmapItem(), createPoint, Quaternion.identity) as GameObject;
        // Parenting keeps every spawned pickup under GameManager.GM.ItemManager.
        g.transform.parent = GameManager.GM.ItemManager;
    }

    /// <summary>
    /// Chooses the pickup prefab, narrowing the pool by elapsed game time. At 64 or below the draw
    /// is 1 to 4, so Heal is excluded. Above 64 and up to 124 all five (0 to 4) can appear. Above
    /// 124 only 0 to 2 remain: Heal, Speed and Hint. For example, GameTimes 100 gives
    /// Random.Range(0, 5), each prefab with a one in five chance.
    /// </summary>
    private GameObject getmapItem() {
        GameObject g = null;
        int r = 0;
        if (GameManager.GM.GameTimes > 124f) {
            r = Random.Range(0, 3);
        } else  if (GameManager.GM.GameTimes > 64f) {
            r = Random.Range(0, 5);
        } else {
            r = Random.Range(1, 5);
        }
        // The chain covers every value the three draws can produce, so each index always matches
        // one prefab path under Object.
        if (r == 0) {
            g = Resources.Load("Object/S_Heal") as GameObject;
        }
        else if (r == 1) {
            g = Resources.Load("Object/S_Speed") as GameObject;
        }
        else if (r == 2) {
            g = Resources.Load("Object/S_Hint") as GameObject;
        }
        else if (r == 3) {
            g = Resources.Load("Object/S_Boom") as GameObject;
        }
        else if (r == 4) {
            g = Resources.Load("Object/S_Search") as GameObject;
        }
        return g;
    }

    /// <summary>
    /// Draws a map index that differs from LastMap. With fewer than 12 children under the player
    /// list only maps 0 to 3 are drawn; with 12 or more, any of 0 to 9. A repeat triggers a fresh
    /// recursive draw, which also re-reads the player count.
    /// </summary>
    private int Mapget() {
        int r = Random.Range(0, 4);
        if (GameManager.GM.playerList.childCount >= 12) {
            r = Random.Range(0, 10);
        }
        // For example, with LastMap 2 and a 0 to 3 range, each draw hits 2 one time in four and is
        // redrawn, so maps 0, 1 and 3 end up equally likely.
        if (r == LastMap) {
            r = Mapget();
        }
        return r;
    }

    /// <summary>
    /// Chooses the next map, encodes which of its dynamic objects to show, and hands the encoding
    /// to the network as the instantiation data of a MapElement scene object.
    /// </summary>
    public void MapGeneration() {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        int r = Mapget();
        // Reset must run before encoding because it loads the map on first use and fills the
        // Relocate array the loops below read. It also hides every group child on this client.
        Reset(r);
        if (r == 0) {
            // For each group, each child index is kept with a two in three chance, since
            // Random.Range(0, 3) yields 0, 1 or 2 and two of those pass. Kept indices are joined
            // by ':', groups by ';', then '@' and the map index follow.
            for (int j = 0; j < RelocateOffice.Length; j++) {
                int size2 = RelocateOffice[j].transform.childCount;
                for (int i = 0; i < size2; i++) {
                    if (Random.Range(0, 3) <= 1) {
                        sb.Append(i);
                        // The colon follows any kept index that is not the group's last, whether
                        // or not a later index is kept. With three children and only 0 kept, the
                        // group reads "0:", and Recive's catch skips the empty trailing token.
                        // Keeping 0 and 2 gives "0:2".
                        if (i < size2 - 1) {
                            sb.Append(":");
                        }
                    }
                }
                // The separator keeps groups aligned with the Relocate slots even when a group
                // keeps nothing. For map 3 with three children per group, keeping 0 and 2 in the
                // first and only 1 in the second gives "0:2;1:@3".
                if (j < RelocateOffice.Length - 1) {
                    sb.Append(";");
                }
            }
            // The map index after '@' tells Recive which map's groups the indices refer to.
            sb.Append("@");
            sb.Append("0");
        }
        else if (r == 1) {
            for (int j = 0; j < RelocateHouse.Length; j++) {
                int size2 = RelocateHouse[j].transform.childCount;
                for (int i = 0; i < size2; i++) {
                    if (Random.Range(0, 3) <= 1) {
                        sb.Append(i);
                        if (i < size2 - 1) {
                            sb.Append(":");
                        }
                    }
                }
                if (j < RelocateHouse.Length - 1) {
                    sb.Append(";");
                }
            }
            sb.Append("@");
            sb.Append("1");
        }
        else if (r == 2) {
            for (int j = 0; j < RelocateCamp.Length; j++) {
                int size2 = RelocateCamp[j].transform.childCount;
                for (int i = 0; i < size2; i++) {
                    if (Random.Range(0, 3) <= 1) {
                        sb.Append(i);
                        if (i < size2 - 1) {
                            sb.Append(":");
                        }
                    }
                }
                if (j < RelocateCamp.Length - 1) {
                    sb.Append(";");
                }
            }
            sb.Append("@");
            sb.Append("2");
        }
        else if (r == 3) {
            for (int j = 0; j < RelocateShop.Length; j++) {
                int size2 = RelocateShop[j].transform.childCount;
                for (int i = 0; i < size2; i++) {
                    if (Random.Range(0, 3) <= 1) {
                        sb.Append(i);
                        if (i < size2 - 1) {
                            sb.Append(":");
                        }
                    }
                }
                if (j < RelocateShop.Length - 1) {
                    sb.Append(";");
                }
            }
            sb.Append("@");
            sb.Append("3");
        }
        else if (r == 4) {
            for (int j = 0; j < RelocateDemolition.Length; j++) {
                int size2 = RelocateDemolition[j].transform.childCount;
                for (int i = 0; i < size2; i++) {
                    if (Random.Range(0, 3) <= 1) {
                        sb.Append(i);
                        if (i < size2 - 1) {
                            sb.Append(":");
                        }
                    }
                }
                if (j < RelocateDemolition.Length - 1) {
                    sb.Append(";");
                }
            }
            sb.Append("@");
            sb.Append("4");
        }
        else if (r == 5) {
            for (int j = 0; j < RelocateVillage.Length; j++) {
                int size2 = RelocateVillage[j].transform.childCount;
                for (int i = 0; i < size2; i++) {
                    if (Random.Range(0, 3) <= 1) {
                        sb.Append(i);
                        if (i < size2 - 1) {
                            sb.Append(":");
                        }
                    }
                }
                if (j < RelocateVillage.Length - 1) {
                    sb.Append(";");
                }
            }
            sb.Append("@");
            sb.Append("5");
        }
        else if (r == 6) {
            for (int j = 0; j < RelocateDungeon.Length; j++) {
                int size2 = RelocateDungeon[j].transform.childCount;
                for (int i = 0; i < size2; i++) {
                    if (Random.Range(0, 3) <= 1) {
                        sb.Append(i);
                        if (i < size2 - 1) {
                            sb.Append(":");
                        }
                    }
                }
                if (j < RelocateDungeon.Length - 1) {
                    sb.Append(";");
                }
            }
            sb.Append("@");
            sb.Append("6");
        }
        else if (r == 7) {
            for (int j = 0; j < RelocateCons.Length; j++) {
                int size2 = RelocateCons[j].transform.childCount;
                for (int i = 0; i < size2; i++) {
                    if (Random.Range(0, 3) <= 1) {
                        sb.Append(i);
                        if (i < size2 - 1) {
                            sb.Append(":");
                        }
                    }
                }
                if (j < RelocateCons.Length - 1) {
                    sb.Append(";");
                }
            }
            sb.Append("@");
            sb.Append("7");
        }
        else if (r == 8) {
            for (int j = 0; j < RelocateStreet.Length; j++) {
                int size2 = RelocateStreet[j].transform.childCount;
                for (int i = 0; i < size2; i++) {
                    if (Random.Range(0, 3) <= 1) {
                        sb.Append(i);
                        if (i < size2 - 1) {
                            sb.Append(":");
                        }
                    }
                }
                if (j < RelocateStreet.Length - 1) {
                    sb.Append(";");
                }
            }
            sb.Append("@");
            sb.Append("8");
        }
        else if (r == 9) {
            for (int j = 0; j < RelocateCastle.Length; j++) {
                int size2 = RelocateCastle[j].transform.childCount;
                for (int i = 0; i < size2; i++) {
                    if (Random.Range(0, 3) <= 1) {
                        sb.Append(i);
                        if (i < size2 - 1) {
                            sb.Append(":");
                        }
                    }
                }
                if (j < RelocateCastle.Length - 1) {
                    sb.Append(";");
                }
            }
            sb.Append("@");
            sb.Append("9");
        }

        // Photon instantiation data travels as an object array, so the string is wrapped in one.
        object[] data = new object[] { sb.ToString() };
        // Spawned as a room-owned scene object at a fixed position in group 0, carrying the
        // encoded map string.
        GameObject g = PhotonNetwork.InstantiateSceneObject("MapElement", new Vector3(-24.5f, 0f, -7.5f), Quaternion.identity, 0, data);
        g.transform.parent = GameManager.GM.transform;
    }

    /// <summary>
    /// Hides every loaded map, then shows the map for type. On first use it instantiates the prefab
    /// from Map/&lt;type&gt; under this transform and caches the prefab's Relocate groups and hide
    /// point parent. Every child of both groups is then deactivated, so only what Recive activates
    /// afterwards is visible. A type outside 0 to 9 leaves all maps hidden.
    /// </summary>
    public void Reset(int type) {
        // Only maps already instantiated are hidden; a null field is a map not loaded yet.
        if (Office != null) {
            Office.SetActive(false);
        }
        if (House != null) {
            House.SetActive(false);
        }
        if (Camp != null) {
            Camp.SetActive(false);
        }
        if (Shop != null) {
            Shop.SetActive(false);
        }
        if (Demolition != null) {
            Demolition.SetActive(false);
        }
        if (Village != null) {
            Village.SetActive(false);
        }
        if (Dungeon != null) {
            Dungeon.SetActive(false);
        }
        if (Cons != null) {
            Cons.SetActive(false);
        }
        if (Street != null) {
            Street.SetActive(false);
        }
        if (Castle != null) {
            Castle.SetActive(false);
        }
        // Each branch sets a fixed local position and rotation only when its prefab is created.
        // Later calls reuse the object without reapplying them.
        if (type == 0) {
            if (Office == null) {
                Office = Instantiate(Resources.Load("Map/0"), this.transform) as GameObject;
                Office.transform.localPosition = new Vector3(0f, 0f, 0f);
                Office.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                // The prefab's Relocate component supplies the two toggleable groups and the hide
                // point parent. Their order in the array defines the group positions of the
                // encoded string.
                Relocate r = Office.GetComponent<Relocate>();
                RelocateOffice = new GameObject[2];
                RelocateOffice[0] = r.DynamicItem;
                RelocateOffice[1] = r.DynamicETC;
                HidePointOffice = r.HidePoint.transform;
            }
            Office.SetActive(true);
            // Deactivating all children clears the previous round's selection, because the same
            // map object is reused across rounds.
            for (int j = 0; j < RelocateOffice.Length; j++) {
                int size2 = RelocateOffice[j].transform.childCount;
                for (int i = 0; i < size2; i++) {
                    RelocateOffice[j].transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
        else if (type == 1) {
            if (House == null) {
                House = Instantiate(Resources.Load("Map/1"), this.transform) as GameObject;
                House.transform.localPosition = new Vector3(-34.61f, 0f, -27.97f);
                House.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                Relocate r = House.GetComponent<Relocate>();
                RelocateHouse = new GameObject[2];
                RelocateHouse[0] = r.DynamicItem;
                RelocateHouse[1] = r.DynamicETC;
                HidePointHouse = r.HidePoint.transform;
            }
            House.SetActive(true);
            for (int j = 0; j < RelocateHouse.Length; j++) {
                int size2 = RelocateHouse[j].transform.childCount;
                for (int i = 0; i < size2; i++) {
                    RelocateHouse[j].transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
        else if (type == 2) {
            if (Camp == null) {
                Camp = Instantiate(Resources.Load("Map/2"), this.transform) as GameObject;
                Camp.transform.localPosition = new Vector3(-2.1f, 0f, -136.1f);
                Camp.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
                Relocate r = Camp.GetComponent<Relocate>();
                RelocateCamp = new GameObject[2];
                RelocateCamp[0] = r.DynamicItem;
                RelocateCamp[1] = r.DynamicETC;
                HidePointCamp = r.HidePoint.transform;
            }
            Camp.SetActive(true);
            for (int j = 0; j < RelocateCamp.Length; j++) {
                int size2 = RelocateCamp[j].transform.childCount;
                for (int i = 0; i < size2; i++) {
                    RelocateCamp[j].transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
        else if (type == 3) {
            if (Shop == null) {
                Shop = Instantiate(Resources.Load("Map/3"), this.transform) as GameObject;
                Shop.transform.localPosition = new Vector3(-6.2f, 2.011073f, -12.8f);
                Shop.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                Relocate r = Shop.GetComponent<Relocate>();
                RelocateShop = new GameObject[2];
                RelocateShop[0] = r.DynamicItem;
                RelocateShop[1] = r.DynamicETC;
                HidePointShop = r.HidePoint.transform;
            }
            Shop.SetActive(true);
            for (int j = 0; j < RelocateShop.Length; j++) {
                int size2 = RelocateShop[j].transform.childCount;
                for (int i = 0; i < size2; i++) {
                    RelocateShop[j].transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
        else if (type == 4) {
            if (Demolition == null) {
                Demolition = Instantiate(Resources.Load("Map/4"), this.transform) as GameObject;
                Demolition.transform.localPosition = new Vector3(-37f, -5f, -10.01f);
                Demolition.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                Relocate r = Demolition.GetComponent<Relocate>();
                RelocateDemolition = new GameObject[2];
                RelocateDemolition[0] = r.DynamicItem;
                RelocateDemolition[1] = r.DynamicETC;
                HidePointDemolition = r.HidePoint.transform;
            }
            Demolition.SetActive(true);
            for (int j = 0; j < RelocateDemolition.Length; j++) {
                int size2 = RelocateDemolition[j].transform.childCount;
                for (int i = 0; i < size2; i++) {
                    RelocateDemolition[j].transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
        else if (type == 5) {
            if (Village == null) {
                Village = Instantiate(Resources.Load("Map/5"), this.transform) as GameObject;
                Village.transform.localPosition = new Vector3(-222.3f, 0f, 61.85f);
                Village.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
                Relocate r = Village.GetComponent<Relocate>();
                RelocateVillage = new GameObject[2];
                RelocateVillage[0] = r.DynamicItem;
                RelocateVillage[1] = r.DynamicETC;
                HidePointVillage = r.HidePoint.transform;
            }
            Village.SetActive(true);
            for (int j = 0; j < RelocateVillage.Length; j++) {
                int size2 = RelocateVillage[j].transform.childCount;
                for (int i = 0; i < size2; i++) {
                    RelocateVillage[j].transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
        else if (type == 6) {
            if (Dungeon == null) {
                Dungeon = Instantiate(Resources.Load("Map/6"), this.transform) as GameObject;
                Dungeon.transform.localPosition = new Vector3(-18.99f, -4.278849f, 55.85f);
                Dungeon.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                Relocate r = Dungeon.GetComponent<Relocate>();
                RelocateDungeon = new GameObject[2];
                RelocateDungeon[0] = r.DynamicItem;
                RelocateDungeon[1] = r.DynamicETC;
                HidePointDungeon = r.HidePoint.transform;
            }
            Dungeon.SetActive(true);
            for (int j = 0; j < RelocateDungeon.Length; j++) {
                int size2 = RelocateDungeon[j].transform.childCount;
                for (int i = 0; i < size2; i++) {
                    RelocateDungeon[j].transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
        else if (type == 7) {
            if (Cons == null) {
                Cons = Instantiate(Resources.Load("Map/7"), this.transform) as GameObject;
                Cons.transform.localPosition = new Vector3(-20.8f, 0f, 4.81f);
                Cons.transform.localRotation = Quaternion.Euler(new Vector3(0f, -157.8577f, 0f));
                Relocate r = Cons.GetComponent<Relocate>();
                RelocateCons = new GameObject[2];
                RelocateCons[0] = r.DynamicItem;
                RelocateCons[1] = r.DynamicETC;
                HidePointCons = r.HidePoint.transform;
            }
            Cons.SetActive(true);
            for (int j = 0; j < RelocateCons.Length; j++) {
                int size2 = RelocateCons[j].transform.childCount;
                for (int i = 0; i < size2; i++) {
                    RelocateCons[j].transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
        else if (type == 8) {
            if (Street == null) {
                Street = Instantiate(Resources.Load("Map/8"), this.transform) as GameObject;
                Street.transform.localPosition = new Vector3(-115.8f, 0f, 2.2f);
                Street.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                Relocate r = Street.GetComponent<Relocate>();
                RelocateStreet = new GameObject[2];
                RelocateStreet[0] = r.DynamicItem;
                RelocateStreet[1] = r.DynamicETC;
                HidePointStreet = r.HidePoint.transform;
            }
            Street.SetActive(true);
            for (int j = 0; j < RelocateStreet.Length; j++) {
                int size2 = RelocateStreet[j].transform.childCount;
                for (int i = 0; i < size2; i++) {
                    RelocateStreet[j].transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
        else if (type == 9) {
            if (Castle == null) {
                Castle = Instantiate(Resources.Load("Map/9"), this.transform) as GameObject;
                Castle.transform.localPosition = new Vector3(-149.19f, -37.45f, -32.8f);
                Castle.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
                Relocate r = Castle.GetComponent<Relocate>();
                RelocateCastle = new GameObject[2];
                RelocateCastle[0] = r.DynamicItem;
                RelocateCastle[1] = r.DynamicETC;
                HidePointCastle = r.HidePoint.transform;
            }
            Castle.SetActive(true);
            for (int j = 0; j < RelocateCastle.Length; j++) {
                int size2 = RelocateCastle[j].transform.childCount;
                for (int i = 0; i < size2; i++) {
                    RelocateCastle[j].transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
        
    }

    /// <summary>
    /// Places GameManager's fcamera 10 units above and 10 units toward -z from the current map's
    /// HiderPoint, pitched 45 degrees down. For a HiderPoint of (5, 0, 20) the camera lands at (5,
    /// 10, 10) and its view centre meets the ground at that point.
    /// </summary>
    private void camerapoint() {
        GameManager.GM.fcamera.transform.position = new Vector3(HiderPoint[Type].x, 10f, HiderPoint[Type].z - 10f);
        GameManager.GM.fcamera.transform.rotation = Quaternion.Euler(new Vector3(45f, 0f, 0f));
        
    }

    /// <summary>
    /// Applies an encoded map string of the form produced by MapGeneration, "groups@type", with
    /// groups separated by ';' and child indices within a group by ':'. It records the map, reloads
    /// it, updates camera, banner text, sky and music, and finally activates the listed children.
    /// </summary>
    public void Recive(string s) {
        // A missing or non-integer part after '@' throws before any field is changed; only the
        // first two '@' parts are read.
        string[] st = s.Split('@');  
        string[] array = st[0].Split(';');
        int type = int.Parse(st[1]);
        // LastMap lets Mapget avoid this map on the next draw, and Type drives getHidePoint,
        // ItemCreate and camerapoint.
        LastMap = type;
        Type = type;
        // Invoke calls camerapoint by name 0.1 seconds later, so renaming that method breaks the
        // call without a compile error.
        Invoke("camerapoint", 0.1f);
        // Reset runs here as well, so a client that never ran MapGeneration still has the Relocate
        // arrays the parsing below needs.
        Reset(type);
        if (type == 0) {
            // Shows the localized map name for 8 seconds and sets the clear mode: Skybox for maps
            // 2, 5, 7 and 8, a solid colour for the other six.
            ViewManager.VM.Info.addText(LangManager.LM.getLang("office"), 8f);
            Camera.main.clearFlags = CameraClearFlags.SolidColor;

        }
        else if (type == 1) {
            ViewManager.VM.Info.addText(LangManager.LM.getLang("house"), 8f);
            Camera.main.clearFlags = CameraClearFlags.SolidColor;

        }
        else if (type == 2) {
            ViewManager.VM.Info.addText(LangManager.LM.getLang("camp"), 8f);
            Camera.main.clearFlags = CameraClearFlags.Skybox;
        }
        else if (type == 3) {
            ViewManager.VM.Info.addText(LangManager.LM.getLang("shop"), 8f);
            Camera.main.clearFlags = CameraClearFlags.SolidColor;
        }
        else if (type == 4) {
            ViewManager.VM.Info.addText(LangManager.LM.getLang("demol"), 8f);
            Camera.main.clearFlags = CameraClearFlags.SolidColor;
        }
        else if (type == 5) {
            ViewManager.VM.Info.addText(LangManager.LM.getLang("village"), 8f);
            Camera.main.clearFlags = CameraClearFlags.Skybox;
        }
        else if (type == 6) {
            ViewManager.VM.Info.addText(LangManager.LM.getLang("dungeon"), 8f);
            Camera.main.clearFlags = CameraClearFlags.SolidColor;
        }
        else if (type == 7) {
            ViewManager.VM.Info.addText(LangManager.LM.getLang("cons"), 8f);
            Camera.main.clearFlags = CameraClearFlags.Skybox;
        }
        else if (type == 8) {
            ViewManager.VM.Info.addText(LangManager.LM.getLang("street"), 8f);
            Camera.main.clearFlags = CameraClearFlags.Skybox;
        }
        else if (type == 9) {
            ViewManager.VM.Info.addText(LangManager.LM.getLang("castle"), 8f);
            Camera.main.clearFlags = CameraClearFlags.SolidColor;
        }

        // Any current playback is stopped before Play, so music starts with the new clip on each
        // map change.
        AS.clip = SoundManager.SM.getMusic();
        if (AS.isPlaying) {
            AS.Stop();
        }
        AS.Play();

        // Group position j in the string selects RelocateOffice[j], and each token in it names a
        // child index to switch on.
        if (type == 0) {
            for (int j = 0; j < array.Length; j++) {
                string[] array2 = array[j].Split(':');
                for (int i = 0; i < array2.Length; i++) {
                    // Any failure is swallowed per token: an empty token from a trailing ':' or an
                    // empty group, a child index at or beyond the group's child count, or a group
                    // position past the two-entry array. Valid tokens in the same group are still
                    // applied.
                    try {
                        int idx2 = int.Parse(array2[i]);
                        RelocateOffice[j].transform.GetChild(idx2).gameObject.SetActive(true);
                    }
                    catch (System.Exception e) {
                        // The result of GetBaseException is discarded, so a caught exception has
                        // no further effect.
                        e.GetBaseException();
                    }
                }
            }
        }
        else if (type == 1) {
            // Same decoding as for map 0, against the House groups.
            for (int j = 0; j < array.Length; j++) {
                string[] array2 = array[j].Split(':');
                for (int i = 0; i < array2.Length; i++) {                 
                    try {
                        int idx = int.Parse(array2[i]);
                        RelocateHouse[j].transform.GetChild(idx).gameObject.SetActive(true);
                    }
                    catch (System.Exception e) {
                        e.GetBaseException();
                    }
                }
            }
        }
        else if (type == 2) {
            // Same decoding against the Camp groups; the remaining branches repeat it for their
            // own map.
            for (int j = 0; j < array.Length; j++) {
                string[] array2 = array[j].Split(':');
                for (int i = 0; i < array2.Length; i++) {
                    try {
                        int idx = int.Parse(array2[i]);
                        RelocateCamp[j].transform.GetChild(idx).gameObject.SetActive(true);
                    }
                    catch (System.Exception e) {
                        e.GetBaseException();
                    }
                }
            }
        }
        else if (type == 3) {
            for (int j = 0; j < array.Length; j++) {
                string[] array2 = array[j].Split(':');
                for (int i = 0; i < array2.Length; i++) {
                    try {
                        int idx = int.Parse(array2[i]);
                        RelocateShop[j].transform.GetChild(idx).gameObject.SetActive(true);
                    }
                    catch (System.Exception e) {
                        e.GetBaseException();
                    }
                }
            }
        }
        else if (type == 4) {
            for (int j = 0; j < array.Length; j++) {
                string[] array2 = array[j].Split(':');
                for (int i = 0; i < array2.Length; i++) {
                    try {
                        int idx = int.Parse(array2[i]);
                        RelocateDemolition[j].transform.GetChild(idx).gameObject.SetActive(true);
                    }
                    catch (System.Exception e) {
                        e.GetBaseException();
                    }
                }
            }
        }
        else if (type == 5) {
            for (int j = 0; j < array.Length; j++) {
                string[] array2 = array[j].Split(':');
                for (int i = 0; i < array2.Length; i++) {
                    try {
                        int idx = int.Parse(array2[i]);
                        RelocateVillage[j].transform.GetChild(idx).gameObject.SetActive(true);
                    }
                    catch (System.Exception e) {
                        e.GetBaseException();
                    }
                }
            }
        }
        else if (type == 6) {
            for (int j = 0; j < array.Length; j++) {
                string[] array2 = array[j].Split(':');
                for (int i = 0; i < array2.Length; i++) {
                    try {
                        int idx = int.Parse(array2[i]);
                        RelocateDungeon[j].transform.GetChild(idx).gameObject.SetActive(true);
                    }
                    catch (System.Exception e) {
                        e.GetBaseException();
                    }
                }
            }
        }
        else if (type == 7) {
            for (int j = 0; j < array.Length; j++) {
                string[] array2 = array[j].Split(':');
                for (int i = 0; i < array2.Length; i++) {
                    try {
                        int idx = int.Parse(array2[i]);
                        RelocateCons[j].transform.GetChild(idx).gameObject.SetActive(true);
                    }
                    catch (System.Exception e) {
                        e.GetBaseException();
                    }
                }
            }
        }
        else if (type == 8) {
            for (int j = 0; j < array.Length; j++) {
                string[] array2 = array[j].Split(':');
                for (int i = 0; i < array2.Length; i++) {
                    try {
                        int idx = int.Parse(array2[i]);
                        RelocateStreet[j].transform.GetChild(idx).gameObject.SetActive(true);
                    }
                    catch (System.Exception e) {
                        e.GetBaseException();
                    }
                }
            }
        }
        else if (type == 9) {
            // Castle branch; a type outside 0 to 9 matches no branch, so nothing is activated.
            for (int j = 0; j < array.Length; j++) {
                string[] array2 = array[j].Split(':');
                for (int i = 0; i < array2.Length; i++) {
                    try {
                        int idx = int.Parse(array2[i]);
                        RelocateCastle[j].transform.GetChild(idx).gameObject.SetActive(true);
                    }
                    catch (System.Exception e) {
                        e.GetBaseException();
                    }
                }
            }
        }
    }
}
