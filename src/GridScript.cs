/*
 * Builds a randomly furnished room on a square grid of cells laid over this object's renderer
 * bounds. Start sizes the cells, fills a table of spacing radii per type and builds the Zones
 * partition whose leaves share the GridObject cells. GenerateMap then walls the border and places
 * each requested object through Zones.Insert, stamping restriction bits around every placed cell.
 * GenerateGameObjects finally instantiates the prefabs and four boundary walls. A placement that
 * fails is only logged.
 */
using UnityEngine;

public class GridScript : MonoBehaviour {

	public enum MapObjects {
		EMPTY = 0,
		ENEMY_SPAWNER = 1,
		OBJECTIVE_SPAWNER = 2,
		OBJECTIVE_UNLOCKER = 3,
		FOOD_SPAWNER = 4,
		PLAYER = 5,
		DOOR = 6,
		WALL = 7,
		ARMOIRE = 8,
		TABLE1 = 9,
		TABLE2 = 10,
		OBSTACLE_SPAWNER = 11,
		INVALID = 12
	};


	/// <summary>
	/// BitfieldValue computes 1 &lt;&lt; type instead of reading these members; from
	/// OBJECTIVE_SPAWNER on, 2 &lt;&lt; (n-1) equals 1 &lt;&lt; n, e.g. 2 &lt;&lt; 1 = 4 = 1
	/// &lt;&lt; 2.
	/// </summary>
	public enum MapObjectsBitfield {
		EMPTY = 0,
		ENEMY_SPAWNER = 1,
		OBJECTIVE_SPAWNER = 2 << 1,
		OBJECTIVE_UNLOCKER = 2 << 2,
		FOOD_SPAWNER = 2 << 3,
		PLAYER = 2 << 4,
		DOOR = 2 << 5,
		WALL = 2 << 6,
		ARMOIRE = 2 << 7,
		TABLE1 = 2 << 8,
		TABLE2 = 2 << 9,
		OBSTACLE_SPAWNER = 2 << 10,
		INVALID = 2 << 11
	};

	/// <summary>
	/// Object is the type occupying the cell; Restrictions holds the bits of types that may no
	/// longer be placed there.
	/// </summary>
	public class GridObject
	{
		public MapObjectsBitfield Restrictions{ get; set; }
		public MapObjects Object{ get; set; }

		public GridObject()
		{
			Object = MapObjects.EMPTY;
			Restrictions = MapObjectsBitfield.EMPTY;
		}
	}

	/// <summary>
	/// Binary space partition over the cells [minI..maxI] x [minJ..maxJ]. A single-cell node holds
	/// a reference to that cell's GridObject in Objects, so later writes through Objects are seen
	/// by Insert. A larger node holds its own GridObject marked INVALID, whose Restrictions
	/// summarise its two children.
	/// </summary>
	public class Zones
	{
		private Zones[] m_Zones = new Zones[2];

		private int m_I;
		private int m_J;


		private GridObject Object;

		public Zones(int numDivisionsI, int numDivisionsJ, int minI, int maxI, int minJ, int maxJ, GridObject[,] objectsOnMap)
		{

			m_I = -1;
			m_J = -1;
			if(minI == maxI && minJ == maxJ)
			{
				m_I = minI;
				m_J = minJ;
				Object = objectsOnMap[m_I,m_J];
				return;
			}

			Object = new GridObject();
			Object.Object = MapObjects.INVALID;
			Object.Restrictions = MapObjectsBitfield.EMPTY;

			int i;

			if(maxI - minI > maxJ - minJ)
			{
				i = (maxI + minI) / 2;
				m_Zones[0] = new Zones(numDivisionsI/2, numDivisionsJ, minI, i, minJ, maxJ, objectsOnMap);
				m_Zones[1] = new Zones(numDivisionsI/2, numDivisionsJ, i+1, maxI, minJ, maxJ, objectsOnMap);
			}
			else
			{
				i = (maxJ + minJ) / 2;
				m_Zones[0] = new Zones(numDivisionsI, numDivisionsJ/2, minI, maxI, i+1, maxJ, objectsOnMap);
				m_Zones[1] = new Zones(numDivisionsI, numDivisionsJ/2, minI, maxI, minJ, i, objectsOnMap);
			}
		
		}

		/// <summary>
		/// Places type in a random free leaf below this node and returns that cell in i and j, or
		/// returns false with -1, -1. A node refuses at once if its Restrictions already hold the
		/// type's bit.
		/// </summary>
		public bool Insert(MapObjects type, out int i, out int j)
		{
			i = -1;
			j = -1;

			//If we don't break a restriction
			if((Object.Restrictions & GridScript.BitfieldValue(type)) == 0)
			{
				//If it intersects multiple zones
				if(Object.Object == MapObjects.INVALID)
				{
					//Choose a child at random
					int c = Random.Range(0,2);

					//If we insert in this child
					if(m_Zones[c].Insert(type, out i, out j))
					{
						// A bit stays set on an inner node only when both children carry it. It is
						// recomputed only when an insertion passes through this node.
						Object.Restrictions = m_Zones[0].Object.Restrictions & m_Zones[1].Object.Restrictions;
						return true;
					}
					else
					{
						//Else we insert in the other child
						c = (int)Mathf.Pow((c-1), 2);

						if(m_Zones[c].Insert(type, out i, out j))
						{
							Object.Restrictions = m_Zones[0].Object.Restrictions & m_Zones[1].Object.Restrictions;
							return true;
						}
					}
				}
				else if(Object.Object == MapObjects.EMPTY)
				{

					if(m_I == -1 || m_J == -1)
					{
						Debug.LogError("Programming Mistake, m_I and m_J should be assigned");
					}

					// Reached only for an EMPTY leaf; leaves holding WALL or any placed type fall
					// through to return false.
					Object.Object = type;

					i = m_I;
					j = m_J;

					Object.Restrictions |= BitfieldValue(type);

					return true;
				}
			}

			return false;

		}


	}

	public int NumberGridDivision;

	public int NumberEnemySpawners;
	public int NumberObjectiveSpawners;
	public int NumberObjectiveUnlockers;
	public int NumberFoodSpawners;

	public int NumberArmoire;
	public int NumberFirstTable;
	public int NumberSecondTable;
	public int NumberObstacleSpawner;

	public bool SouthDoor;
	public bool NorthDoor;
	public bool EastDoor;
	public bool WestDoor;

	float m_MinX;
	float m_MaxX;
	float m_MinZ;
	float m_MaxZ;
	float m_XGridLength;
	float m_ZGridLength;

	private static float m_WallThickness = 0.01f;

	public GameObject EnemySpawnerPrefab;

	public GameObject ArmoirePrefab;
	public GameObject FirstTablePrefab;
	public GameObject SecondTablePrefab;
	public GameObject ObstacleSpawnerPrefab;

	public GameObject ObjectiveSpawnerPrefab;
	public GameObject ObjectiveUnlockerPrefab;

	public GameObject FoodSpawnerPrefab;
	public GameObject WallPrefab;
	public GameObject PlayerPrefab;

	private GridObject[,] Objects;
	private Zones m_Zones;
	/// <summary>
	/// Spacing table indexed by [type, other type]. Every row holds one value: three times that
	/// type's footprint radius in cells.
	/// </summary>
	private int[,] Restrictions;

	/// <summary>
	/// A type's bit is 1 &lt;&lt; type, e.g. TABLE1 (9) gives 512.
	/// </summary>
	public static MapObjectsBitfield BitfieldValue(MapObjects type)
	{
		return (MapObjectsBitfield) (1 << (int) type);
	}

	// Use this for initialization
	void Start () {

		//Get world size
		m_MinX = renderer.bounds.center.x - renderer.bounds.extents.x;
		// Together with m_MinX, these give the grid's world rectangle in X and Z from the
		// renderer's bounds.
		m_MaxX = renderer.bounds.center.x + renderer.bounds.extents.x;
		m_MinZ = renderer.bounds.center.z - renderer.bounds.extents.z;
		m_MaxZ = renderer.bounds.center.z + renderer.bounds.extents.z;

		//Compute size of one cell
		m_XGridLength = (m_MaxX - m_MinX)/NumberGridDivision;
		m_ZGridLength = (m_MaxZ - m_MinZ)/NumberGridDivision;

		Objects = new GridObject[NumberGridDivision, NumberGridDivision];
		for(int i = 0; i < NumberGridDivision; ++i)
		{
			for(int j = 0; j < NumberGridDivision; ++j)
			{
				Objects[i,j] = new GridObject();
			}
		}

		Restrictions = new int[12,12];

		for(int i = 0; i < 12; ++i)
		{
			for(int j = 0; j < 12; ++j)
			{
				int r = 0;

				switch ((MapObjects)i)
				{
				case MapObjects.EMPTY :
					r = 0;
					break;
					
				case MapObjects.DOOR :
					r = 0;
					break;

				case MapObjects.WALL :
					r = 0;
					break;

				case MapObjects.ARMOIRE :
					// The footprint radius is truncated: an armoire with X extent 1.5 and Z extent
					// 0.8 on 1-unit cells gives max(1.5, 0.8) = 1.5, which becomes 1.
					r = (int)Mathf.Max(ArmoirePrefab.renderer.bounds.extents.x/m_XGridLength, ArmoirePrefab.renderer.bounds.extents.z/m_ZGridLength);
					break;

				case MapObjects.TABLE1 :
					r = (int)Mathf.Max(FirstTablePrefab.renderer.bounds.extents.x/m_XGridLength, FirstTablePrefab.renderer.bounds.extents.z/m_ZGridLength);
					break;

				case MapObjects.TABLE2 :
					r = (int)Mathf.Max(SecondTablePrefab.renderer.bounds.extents.x/m_XGridLength, SecondTablePrefab.renderer.bounds.extents.z/m_ZGridLength);
					break;

				case MapObjects.PLAYER :
					r = (int)Mathf.Max(PlayerPrefab.collider.bounds.extents.x/m_XGridLength, PlayerPrefab.collider.bounds.extents.z/m_ZGridLength);
					break;

				case MapObjects.OBSTACLE_SPAWNER :
					r = 0;
					break;
				case MapObjects.ENEMY_SPAWNER :
					r = 0;
					break;
						
				case MapObjects.FOOD_SPAWNER :
					r = 0;
					break;
				
				case MapObjects.OBJECTIVE_SPAWNER :
					// Both objective types use the unlocker count; with no unlockers they keep no
					// spacing.
					r = NumberObjectiveUnlockers > 0 ? NumberGridDivision/NumberObjectiveUnlockers : 0;
					break;
					
				case MapObjects.OBJECTIVE_UNLOCKER :
					r = NumberObjectiveUnlockers > 0 ? NumberGridDivision/NumberObjectiveUnlockers : 0;
					break;
				}

				// The armoire example becomes 3; 20 divisions with 4 unlockers gives 5, stored as
				// 15.
				Restrictions[i,j] = 3 * r;
			}
		}

		// Built before GenerateMap sets the walls; the leaves reference the cells in Objects, so
		// those walls still block insertion.
		m_Zones = new Zones(NumberGridDivision, NumberGridDivision, 0, NumberGridDivision-1, 0, NumberGridDivision-1, Objects);

		//Wall tout simple
		GenerateMap();

		GenerateGameObjects();

	}

	void Init()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	void GenerateMap()
	{
		//Set Walls
		for(int i = 0; i < NumberGridDivision; ++i)
		{
			// Every border cell becomes WALL, so Insert never uses the outer ring; these cells
			// spawn no prefab, since GenerateGameObjects builds four long walls instead.
			Objects[0, i].Object = MapObjects.WALL;
			Objects[i, 0].Object = MapObjects.WALL;
           
			Objects[NumberGridDivision - 1, i].Object = MapObjects.WALL;
			Objects[i, NumberGridDivision -1].Object = MapObjects.WALL;
		}

		int cellI, cellJ;

		// Types are placed in this fixed order, and each placement stamps restrictions that bind
		// all later ones, so the player, inserted last, is fitted around everything else.
		for (int k = 0; k < NumberObjectiveSpawners; ++k) {
			if (m_Zones.Insert(MapObjects.OBJECTIVE_SPAWNER, out cellI, out cellJ))
			{
				GenerateRestrictions(cellI, cellJ, MapObjects.OBJECTIVE_SPAWNER);
			}
			else
			{
				Debug.LogError("COULDN'T INSERT " + MapObjects.OBJECTIVE_SPAWNER );
			}
		}
		
		for (int k = 0; k < NumberObjectiveUnlockers; ++k) {
			if (m_Zones.Insert(MapObjects.OBJECTIVE_UNLOCKER, out cellI, out cellJ))
			{
				GenerateRestrictions(cellI, cellJ, MapObjects.OBJECTIVE_UNLOCKER);
			}
			else
			{
				Debug.LogError("COULDN'T INSERT " + MapObjects.OBJECTIVE_UNLOCKER );
			}
		}
		
		for (int k = 0; k < NumberFoodSpawners; ++k) {
			if (m_Zones.Insert(MapObjects.FOOD_SPAWNER, out cellI, out cellJ))
			{
				GenerateRestrictions(cellI, cellJ, MapObjects.FOOD_SPAWNER);
			}
			else
			{
				Debug.LogError("COULDN'T INSERT " + MapObjects.FOOD_SPAWNER );
			}
		}

		//Insert Spawners Enemy
		for(int k = 0; k < NumberEnemySpawners; ++k)
		{
			if(m_Zones.Insert(MapObjects.ENEMY_SPAWNER, out cellI, out cellJ))
			{
				GenerateRestrictions(cellI, cellJ, MapObjects.ENEMY_SPAWNER);
			}
			else
			{
				Debug.LogError("COULDN'T INSERT " + MapObjects.ENEMY_SPAWNER );
			}
		}

		for(int k = 0; k < NumberFirstTable; ++k)
		{
			if(m_Zones.Insert(MapObjects.TABLE1, out cellI, out cellJ))
			{
				GenerateRestrictions(cellI, cellJ, MapObjects.TABLE1);
			}
			else
			{
				Debug.LogError("COULDN'T INSERT " + MapObjects.TABLE1 );
			}
		}

		for(int k = 0; k < NumberSecondTable; ++k)
		{
			if(m_Zones.Insert(MapObjects.TABLE2, out cellI, out cellJ))
			{
				GenerateRestrictions(cellI, cellJ, MapObjects.TABLE2);
			}
			else
			{
				Debug.LogError("COULDN'T INSERT " + MapObjects.TABLE2 );
			}
		}

		for(int k = 0; k < NumberObstacleSpawner; ++k)
		{
			if(m_Zones.Insert(MapObjects.OBSTACLE_SPAWNER, out cellI, out cellJ))
			{
				GenerateRestrictions(cellI, cellJ, MapObjects.OBSTACLE_SPAWNER);
			}
			else
			{
				Debug.LogError("COULDN'T INSERT " + MapObjects.OBSTACLE_SPAWNER );
			}
		}

		for(int k = 0; k < NumberArmoire; ++k)
		{
			if(m_Zones.Insert(MapObjects.ARMOIRE, out cellI, out cellJ))
			{
				GenerateRestrictions(cellI, cellJ, MapObjects.ARMOIRE);
			}
			else
			{
				Debug.LogError("COULDN'T INSERT " + MapObjects.ARMOIRE );
			}
		}

		if(m_Zones.Insert(MapObjects.PLAYER, out cellI, out cellJ))
		{
			GenerateRestrictions(cellI, cellJ, MapObjects.PLAYER);
		}
		else
		{
			Debug.LogError("COULDN'T INSERT " + MapObjects.PLAYER );
		}


	}

	void GenerateGameObjects()
	{
		float y;

		y = WallPrefab.renderer.bounds.center.y + WallPrefab.renderer.bounds.extents.y;

		// The four walls run along X = minX, Z = maxZ, X = maxX and Z = minZ.
		CreateWall(new Vector3(m_MinX, y, m_MinZ), new Vector3(m_MinX, y, m_MaxZ));
		CreateWall(new Vector3(m_MaxX, y, m_MaxZ), new Vector3(m_MinX, y, m_MaxZ));
		CreateWall(new Vector3(m_MaxX, y, m_MinZ), new Vector3(m_MaxX, y, m_MaxZ));
		CreateWall(new Vector3(m_MaxX, y, m_MinZ), new Vector3(m_MinX, y, m_MinZ));

		Quaternion q = new Quaternion();
		q.eulerAngles = new Vector3(0, Random.value, 0);

		Vector3 v;
		GameObject o = null;
		for(int i = 0; i < NumberGridDivision; ++i)
		{
			for(int j = 0; j < NumberGridDivision; ++j)
			{

				// Uses the cell's low corner, not its centre: cell (2, 3) with 2-unit cells and
				// minX = minZ = -10 sits at (-6, 0, -4).
				v = new Vector3(i*m_XGridLength+m_MinX, 0, j * m_ZGridLength + m_MinZ);

				q.eulerAngles = new Vector3(0, Random.Range(0, 360), 0);

				// EMPTY, WALL and DOOR cells match no case and spawn nothing.
				switch(Objects[i,j].Object)
				{
				case MapObjects.ENEMY_SPAWNER:
					v.y = 1.0f;
					o = (GameObject)Instantiate(EnemySpawnerPrefab, v, q);
					break;
					
				case MapObjects.FOOD_SPAWNER:
					v.y = 1.0f;
					o = (GameObject)Instantiate(FoodSpawnerPrefab, v, q);
					break;
					
				case MapObjects.OBJECTIVE_SPAWNER:
					// Placed at the top of the prefab collider's bounds; enemy spawners, food
					// spawners and unlockers use a fixed height of 1, and obstacle spawners use
					// 50.
					v.y = ObjectiveSpawnerPrefab.collider.bounds.center.y + ObjectiveSpawnerPrefab.collider.bounds.extents.y;
					o = (GameObject)Instantiate(ObjectiveSpawnerPrefab, v, q);
					break;
					
				case MapObjects.OBJECTIVE_UNLOCKER:
					v.y = 1.0f;
					o = (GameObject)Instantiate(ObjectiveUnlockerPrefab, v, q);
					break;
					
				case MapObjects.PLAYER:
					v.y = PlayerPrefab.collider.bounds.center.y + PlayerPrefab.collider.bounds.extents.y;
					o = (GameObject)Instantiate(PlayerPrefab, v, q);
					break;
					
				case MapObjects.ARMOIRE:
					v.y = ArmoirePrefab.collider.bounds.center.y + ArmoirePrefab.collider.bounds.extents.y;
					o = (GameObject)Instantiate(ArmoirePrefab, v, q);
					break;
					
				case MapObjects.TABLE1:
					v.y = FirstTablePrefab.collider.bounds.center.y + FirstTablePrefab.collider.bounds.extents.y;
					o = (GameObject)Instantiate(FirstTablePrefab, v, q);
					break;
					
				case MapObjects.TABLE2:
					v.y = SecondTablePrefab.collider.bounds.center.y + SecondTablePrefab.collider.bounds.extents.y;
					o = (GameObject)Instantiate(SecondTablePrefab, v, q);
					break;
					
				case MapObjects.OBSTACLE_SPAWNER:
					v.y = 50.0f;
					o = (GameObject)Instantiate(ObstacleSpawnerPrefab, v, q);
					break;
				}
			}
		}

	}

	/// <summary>
	/// Marks the bit of every type c around cell (x, y). Offsets 0..r-1 on each axis and each sign
	/// cover a square of side 2r - 1, clipped to the grid; r = 0 marks nothing.
	/// </summary>
	void GenerateRestrictions(int x, int y, MapObjects type)
	{
		for(int c = 0; c < 12; ++c)
		{
			// [type, c] is this type's radius and [c, type] is c's, so with a table stored as 3
			// and the player as 6, the player's bit reaches cells up to 5 away from the table.
			int r = Mathf.Max(Restrictions[(int)type, c], Restrictions[c, (int)type]);

			for(int i = 0; i < r; ++i)
			{
				for(int j = 0; j < r; ++j)
				{

					if(x - i >= 0)
					{
						if(y - j >= 0)
						{
							Objects[x-i,y-j].Restrictions |= BitfieldValue((MapObjects)c);
						}
						if(y + j < NumberGridDivision)
						{
							Objects[x-i, y+j].Restrictions |= BitfieldValue((MapObjects)c);
						}
					}
					if(x + i < NumberGridDivision)
					{
						if(y - j >= 0)
						{
							Objects[x+i,y-j].Restrictions |= BitfieldValue((MapObjects)c);
						}
						if(y + j < NumberGridDivision)
						{
							Objects[x+i, y+j].Restrictions |= BitfieldValue((MapObjects)c);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Spawns a WallPrefab copy centred between start and end, scaled to span them, with a local Y
	/// scale of 10, then turns it about Y.
	/// </summary>
	void CreateWall(Vector3 start, Vector3 end)
	{

		Vector3 center = (start + end) / 2.0f;

		Vector3 dir = (end-start);
		float dirLength = dir.magnitude/2.0f;
		Vector3 dirNorm = dir.normalized;

		// For the wall from (maxX, y, maxZ) to (minX, y, maxZ), dirNorm is (-1, 0, 0); -1/0 is
		// negative infinity, Sign gives -1, so dirNorm becomes (1, 0, 0), 90 degrees from forward.
		// The walls along Z keep 0 degrees, since Sign of 0 is 1.
		dirNorm *= Mathf.Sign(dirNorm.x/dirNorm.z);

		// Half the wall's length over the prefab's world extent: a 20-unit wall on a prefab with
		// half-extent 1 gets scale 10.
		float scaleX = dirLength / WallPrefab.renderer.bounds.extents.x;
		float scaleY = 10.0f;
		float scaleZ = dirLength / WallPrefab.renderer.bounds.extents.z;

		// For the four calls in GenerateGameObjects, dir points along +Z or -X, so this test is
		// false. Each wall gets a thin X and a long Z, and the rotation then lays the -X pair
		// along X.
		if(dir.x > dir.z)
		{
			scaleZ = m_WallThickness;
		}
		else
		{
			scaleX = m_WallThickness;
		}

		GameObject o = (GameObject)Instantiate(WallPrefab, center, WallPrefab.transform.rotation);
		o.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
		o.transform.Rotate(Vector3.up, Vector3.Angle(Vector3.forward, dirNorm));
	}

}
