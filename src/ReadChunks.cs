/*
 * Captures the spawner layout of chunk objects in the scene into serializable ChunkData records,
 * keeps those records in a ChunkLoadBasic list, and writes single chunks to .dat files and reads
 * them back. ReadChunk walks a chunk's active children and hands each spawner to ReadChild, which
 * builds on ReadSpawnerInfo for the shared fields. It then calls SaveChunkInPrefab, which replaces
 * the list entry of the same name or appends one. SaveChunk, LoadAllChunks and LoadChunk pick the
 * same folder, and LoadChunk retries once from the backup file that SaveChunk's File.Replace
 * leaves behind. Relationship, Interest and PatrolPointInterest are serializable records, and
 * Relationship keeps the owning agent's relationship lists in step with its relType.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Works through Unity components: SaveChunkInPrefab and SaveAllChunksInPrefab need a
/// ChunkLoadBasic on the same GameObject, and LoadAllChunks needs gc to be set beforehand, for
/// example by GetInfo.
/// </summary>
public class ReadChunks : MonoBehaviour
{
	private GameController gc;

	public RandomSelection rnd;

	public GameObject chunkPrefab;

	public LoadLevel loadLevel;

	/// <summary>
	/// Caches the controller and two scripts from its scriptObject; call it before LoadAllChunks,
	/// which reads gc without looking it up.
	/// </summary>
	public void GetInfo()
	{
		this.gc = GameController.gameController;
		this.rnd = this.gc.scriptObject.GetComponent<RandomSelection>();
		this.loadLevel = this.gc.scriptObject.GetComponent<LoadLevel>();
	}

	/// <summary>
	/// Only active direct children are read. A child with a Scenario component is not recorded
	/// itself; its direct children that carry a Spawner are, and deeper levels are not visited. A
	/// Spawner child outside a Scenario is read as it stands.
	/// </summary>
	public void ReadChunk(Chunk myChunk)
	{
		ChunkData chunkData = new ChunkData();
		foreach (object obj in myChunk.transform)
		{
			Transform transform = (Transform)obj;
			if (transform.gameObject.activeSelf)
			{
				if (transform.GetComponent<Scenario>())
				{
					foreach (object obj2 in transform.transform)
					{
						Transform transform2 = (Transform)obj2;
						if (transform2.GetComponent<Spawner>())
						{
							SpawnerBasic spawnerBasic = this.ReadChild(myChunk, chunkData, transform2);
							// These overwrite the scenarioChoice copied by ReadSpawnerInfo, so a
							// spawner under a Scenario object named BankA is saved with
							// scenarioChoice BankA and with that scenario's scenarioChunk.
							spawnerBasic.scenarioChunk = transform.GetComponent<Scenario>().scenarioChunk;
							spawnerBasic.scenarioChoice = transform.name;
						}
					}
				}
				else if (transform.GetComponent<Spawner>())
				{
					this.ReadChild(myChunk, chunkData, transform);
				}
			}
		}
		// Runs once after every child is read, so the chunk's whole record replaces any earlier
		// one in a single step.
		this.SaveChunkInPrefab(myChunk, chunkData);
	}

	/// <summary>
	/// Checks the subtypes in a fixed order, and the first match wins, so a child carrying both
	/// SpawnerWall and SpawnerFloor is saved as Wall only. Each branch starts from ReadSpawnerInfo,
	/// adds its subtype's own fields and a spawnerType string, appends the result to
	/// data.spawnerList and returns that same instance so the caller can still change it. With no
	/// matching subtype, nothing is added and null comes back.
	/// </summary>
	public SpawnerBasic ReadChild(Chunk myChunk, ChunkData data, Transform child)
	{
		if (child.GetComponent<SpawnerWall>())
		{
			SpawnerWall component = child.GetComponent<SpawnerWall>();
			SpawnerBasic spawnerBasic = this.ReadSpawnerInfo(child);
			spawnerBasic.chunkN = component.chunkN;
			spawnerBasic.chunkS = component.chunkS;
			spawnerBasic.chunkE = component.chunkE;
			spawnerBasic.chunkW = component.chunkW;
			spawnerBasic.chunkNE = component.chunkNE;
			spawnerBasic.chunkNW = component.chunkNW;
			spawnerBasic.chunkSE = component.chunkSE;
			spawnerBasic.chunkSW = component.chunkSW;
			// Every kind is stored as the same SpawnerBasic class, so this string is the only
			// record of which component the spawner came from.
			spawnerBasic.spawnerType = "Wall";
			spawnerBasic.spawnerName = child.name;
			data.spawnerList.Add(spawnerBasic);
			return spawnerBasic;
		}
		if (child.GetComponent<SpawnerFloor>())
		{
			SpawnerFloor component2 = child.GetComponent<SpawnerFloor>();
			SpawnerBasic spawnerBasic2 = this.ReadSpawnerInfo(child);
			spawnerBasic2.prison = component2.prison;
			spawnerBasic2.floorLayer = component2.floorLayer;
			spawnerBasic2.direction = component2.direction;
			spawnerBasic2.spawnerType = "Floor";
			spawnerBasic2.spawnerName = child.name;
			data.spawnerList.Add(spawnerBasic2);
			return spawnerBasic2;
		}
		if (child.GetComponent<SpawnerAgent>())
		{
			SpawnerAgent component3 = child.GetComponent<SpawnerAgent>();
			SpawnerBasic spawnerBasic3 = this.ReadSpawnerInfo(child);
			spawnerBasic3.defaultGoal = component3.defaultGoal;
			spawnerBasic3.protectsProperty = component3.protectsProperty;
			spawnerBasic3.patrolNum = component3.patrolNum;
			spawnerBasic3.direction = component3.direction;
			spawnerBasic3.spawnerType = "Agent";
			spawnerBasic3.spawnerName = child.name;
			data.spawnerList.Add(spawnerBasic3);
			return spawnerBasic3;
		}
		if (child.GetComponent<SpawnerObject>())
		{
			SpawnerObject component4 = child.GetComponent<SpawnerObject>();
			SpawnerBasic spawnerBasic4 = this.ReadSpawnerInfo(child);
			spawnerBasic4.direction = component4.direction;
			spawnerBasic4.spawnerType = "Object";
			spawnerBasic4.spawnerName = child.name;
			data.spawnerList.Add(spawnerBasic4);
			return spawnerBasic4;
		}
		if (child.GetComponent<SpawnerItem>())
		{
			SpawnerItem component5 = child.GetComponent<SpawnerItem>();
			SpawnerBasic spawnerBasic5 = this.ReadSpawnerInfo(child);
			spawnerBasic5.itemCount = component5.itemCount;
			spawnerBasic5.spawnerType = "Item";
			spawnerBasic5.spawnerName = child.name;
			data.spawnerList.Add(spawnerBasic5);
			return spawnerBasic5;
		}
		if (child.GetComponent<SpawnerLight>())
		{
			SpawnerLight component6 = child.GetComponent<SpawnerLight>();
			SpawnerBasic spawnerBasic6 = this.ReadSpawnerInfo(child);
			spawnerBasic6.lightSize = component6.lightSize;
			spawnerBasic6.spawnerType = "Light";
			spawnerBasic6.spawnerName = child.name;
			data.spawnerList.Add(spawnerBasic6);
			return spawnerBasic6;
		}
		if (child.GetComponent<SpawnerPatrolPoint>())
		{
			SpawnerPatrolPoint component7 = child.GetComponent<SpawnerPatrolPoint>();
			SpawnerBasic spawnerBasic7 = this.ReadSpawnerInfo(child);
			spawnerBasic7.patrolNum = component7.patrolNum;
			spawnerBasic7.pointNum = component7.pointNum;
			spawnerBasic7.spawnerType = "PatrolPoint";
			spawnerBasic7.spawnerName = child.name;
			data.spawnerList.Add(spawnerBasic7);
			return spawnerBasic7;
		}
		return null;
	}

	/// <summary>
	/// Reads the fields that every spawner kind shares. The caller must already know that myTr has
	/// a Spawner component and a parent.
	/// </summary>
	public SpawnerBasic ReadSpawnerInfo(Transform myTr)
	{
		Spawner component = myTr.GetComponent<Spawner>();
		SpawnerBasic spawnerBasic = new SpawnerBasic();
		// Spawners nested in a Scenario are stored relative to the chunk by adding the scenario's
		// local offset: a spawner at (1, 2) inside a scenario at (3, 4) is saved at (4, 6). Only x
		// and y are kept, and the scenario's own scale and rotation are not applied.
		if (myTr.parent.GetComponent<Scenario>())
		{
			spawnerBasic.myPosX = myTr.localPosition.x + myTr.parent.localPosition.x;
			spawnerBasic.myPosY = myTr.localPosition.y + myTr.parent.localPosition.y;
		}
		else
		{
			spawnerBasic.myPosX = myTr.localPosition.x;
			spawnerBasic.myPosY = myTr.localPosition.y;
		}
		spawnerBasic.myScaleX = myTr.localScale.x;
		spawnerBasic.myScaleY = myTr.localScale.y;
		spawnerBasic.spawnChance = component.spawnChance;
		spawnerBasic.important = component.important;
		spawnerBasic.ownerID = component.ownerID;
		spawnerBasic.ownedByID = component.ownedByID;
		spawnerBasic.extraVar = component.extraVar;
		spawnerBasic.multipleInChunk = component.multipleInChunk;
		spawnerBasic.multipleInScene = component.multipleInScene;
		spawnerBasic.oneOfEachChunk = component.oneOfEachChunk;
		spawnerBasic.oneOfEachScene = component.oneOfEachScene;
		spawnerBasic.allOrNothingChunk = component.allOrNothingChunk;
		spawnerBasic.allOrNothingScene = component.allOrNothingScene;
		spawnerBasic.scenarioScene = component.scenarioScene;
		spawnerBasic.scenarioChoice = component.scenarioChoice;
		return spawnerBasic;
	}

	/// <summary>
	/// Fills in the chunk-level fields and stores the record in chunkListBasic, keyed by chunkName.
	/// The first entry with the same name is overwritten in place, which keeps the list order, and
	/// only an unknown name is appended.
	/// </summary>
	public void SaveChunkInPrefab(Chunk myChunk, ChunkData data)
	{
		ChunkLoadBasic component = base.GetComponent<ChunkLoadBasic>();
		data.chunkName = myChunk.name;
		data.shape = myChunk.shape;
		data.description = myChunk.description;
		data.functionType = myChunk.functionType;
		bool flag = false;
		for (int i = 0; i < component.chunkListBasic.Count; i++)
		{
			if (component.chunkListBasic[i].chunkName == data.chunkName)
			{
				component.chunkListBasic[i] = data;
				flag = true;
				break;
			}
		}
		if (!flag)
		{
			component.chunkListBasic.Add(data);
		}
	}

	/// <summary>
	/// Re-reads every listed chunk that still exists in the scene, found by object name through
	/// GameObject.Find. Entries whose object or Chunk component is missing keep their old data.
	/// </summary>
	public void SaveAllChunksInPrefab()
	{
		ChunkLoadBasic component = base.GetComponent<ChunkLoadBasic>();
		// Loops over an array copy because ReadChunk writes back into chunkListBasic while the
		// loop runs.
		foreach (ChunkData chunkData in component.chunkListBasic.ToArray())
		{
			GameObject gameObject = GameObject.Find(chunkData.chunkName);
			if (gameObject != null)
			{
				Chunk component2 = gameObject.GetComponent<Chunk>();
				if (component2 != null)
				{
					this.ReadChunk(component2);
				}
			}
		}
	}

	/// <summary>
	/// Copies every SpawnerBasic field into an existing instance, including runtime ones such as
	/// spawned and mustSpawn that ReadSpawnerInfo never sets. A field added to SpawnerBasic is not
	/// copied until a line is added here.
	/// </summary>
	public void CopySpawnerData(SpawnerBasic originalSpawner, SpawnerBasic newSpawner)
	{
		newSpawner.spawnerName = originalSpawner.spawnerName;
		newSpawner.spawnerType = originalSpawner.spawnerType;
		newSpawner.spawnerID = originalSpawner.spawnerID;
		newSpawner.type = originalSpawner.type;
		newSpawner.startingChunk = originalSpawner.startingChunk;
		newSpawner.startingChunkReal = originalSpawner.startingChunkReal;
		newSpawner.oneOfEachChunk = originalSpawner.oneOfEachChunk;
		newSpawner.oneOfEachScene = originalSpawner.oneOfEachScene;
		newSpawner.allOrNothingChunk = originalSpawner.allOrNothingChunk;
		newSpawner.allOrNothingScene = originalSpawner.allOrNothingScene;
		newSpawner.multipleInChunk = originalSpawner.multipleInChunk;
		newSpawner.multipleInScene = originalSpawner.multipleInScene;
		newSpawner.scenarioChunk = originalSpawner.scenarioChunk;
		newSpawner.scenarioChoice = originalSpawner.scenarioChoice;
		newSpawner.scenarioScene = originalSpawner.scenarioScene;
		newSpawner.scenarioYes = originalSpawner.scenarioYes;
		newSpawner.scenarioYes2 = originalSpawner.scenarioYes2;
		newSpawner.allOrNothingYes = originalSpawner.allOrNothingYes;
		newSpawner.allOrNothingYes2 = originalSpawner.allOrNothingYes2;
		newSpawner.mustSpawn = originalSpawner.mustSpawn;
		newSpawner.skipRotations = originalSpawner.skipRotations;
		newSpawner.myPosX = originalSpawner.myPosX;
		newSpawner.myPosY = originalSpawner.myPosY;
		newSpawner.myScaleX = originalSpawner.myScaleX;
		newSpawner.myScaleY = originalSpawner.myScaleY;
		newSpawner.spawnChance = originalSpawner.spawnChance;
		newSpawner.important = originalSpawner.important;
		newSpawner.ownerID = originalSpawner.ownerID;
		newSpawner.ownedByID = originalSpawner.ownedByID;
		newSpawner.extraVar = originalSpawner.extraVar;
		newSpawner.spawned = originalSpawner.spawned;
		newSpawner.chunkN = originalSpawner.chunkN;
		newSpawner.chunkS = originalSpawner.chunkS;
		newSpawner.chunkE = originalSpawner.chunkE;
		newSpawner.chunkW = originalSpawner.chunkW;
		newSpawner.chunkNE = originalSpawner.chunkNE;
		newSpawner.chunkNW = originalSpawner.chunkNW;
		newSpawner.chunkSE = originalSpawner.chunkSE;
		newSpawner.chunkSW = originalSpawner.chunkSW;
		newSpawner.prison = originalSpawner.prison;
		newSpawner.floorLayer = originalSpawner.floorLayer;
		newSpawner.direction = originalSpawner.direction;
		newSpawner.defaultGoal = originalSpawner.defaultGoal;
		newSpawner.protectsProperty = originalSpawner.protectsProperty;
		newSpawner.patrolNum = originalSpawner.patrolNum;
		newSpawner.itemCount = originalSpawner.itemCount;
		newSpawner.lightSize = originalSpawner.lightSize;
		newSpawner.pointNum = originalSpawner.pointNum;
	}

	/// <summary>
	/// Writes one chunk record to the Chunks folder under the chunk's name with a .dat ending. The
	/// data is first serialized to Temp.dat and then swapped in with File.Replace, which moves the
	/// previous file to Backup plus the chunk name; LoadChunk falls back to that file. The
	/// controller is looked up by object name on each call instead of relying on GetInfo.
	/// </summary>
	public void SaveChunk(Chunk myChunk, ChunkData data)
	{
		this.gc = GameObject.Find("GameController").GetComponent<GameController>();
		string text = Application.persistentDataPath;
		// The documents-folder location applies only when usingMyDocuments is set and the build is
		// neither mac nor linux; otherwise Unity's persistent data path is used. LoadAllChunks and
		// LoadChunk repeat this same choice, so a change has to be made in all three places.
		if (this.gc.usingMyDocuments && !this.gc.macVersion && !this.gc.linuxVersion)
		{
			text = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Streets of Rogue";
		}
		Debug.LogError("HERE1 " + text + "/Chunks/ - " + this.gc.serverPlayer);
		if (!Directory.Exists(text + "/Chunks/"))
		{
			DirectoryInfo directoryInfo = Directory.CreateDirectory(text + "/Chunks/");
		}
		// Checks again after creating the folder, so a directory that still does not exist stops
		// the save with an error instead of failing at File.Create.
		if (!Directory.Exists(text + "/Chunks/"))
		{
			Debug.LogError("Could not create directory");
			return;
		}
		data.chunkName = myChunk.name;
		data.shape = myChunk.shape;
		data.description = myChunk.description;
		data.functionType = myChunk.functionType;
		// On these builds the header fields are still filled in on data, but nothing is written to
		// disk.
		if (this.gc.switchVersion)
		{
			return;
		}
		if (this.gc.xboxVersion)
		{
			return;
		}
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		FileStream fileStream = File.Create(text + "/Chunks/Temp.dat");
		// File.Replace throws when the destination does not exist, so a first save creates an
		// empty target for it to replace and back up.
		if (!File.Exists(text + "/Chunks/" + myChunk.name + ".dat"))
		{
			File.Create(text + "/Chunks/" + myChunk.name + ".dat").Close();
		}
		binaryFormatter.Serialize(fileStream, data);
		fileStream.Close();
		// Afterwards Temp.dat is gone, the chunk file holds the new data, and the backup holds
		// what the chunk file held before, which on a first save is the empty file created above.
		File.Replace(text + "/Chunks/Temp.dat", text + "/Chunks/" + myChunk.name + ".dat", text + "/Chunks/Backup" + myChunk.name + ".dat");
	}

	/// <summary>
	/// Creates the Chunks folder if needed, then passes each file in it to LoadChunk by its name
	/// without extension; file names are not filtered. Relies on gc already being set.
	/// </summary>
	public void LoadAllChunks()
	{
		string text = Application.persistentDataPath;
		if (this.gc.usingMyDocuments && !this.gc.macVersion && !this.gc.linuxVersion)
		{
			text = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Streets of Rogue";
		}
		if (!Directory.Exists(text + "/Chunks/"))
		{
			DirectoryInfo directoryInfo = Directory.CreateDirectory(text + "/Chunks/");
		}
		foreach (FileInfo fileInfo in new DirectoryInfo(text + "/Chunks/").GetFiles())
		{
			Debug.Log(fileInfo.Name);
			this.LoadChunk(false, Path.GetFileNameWithoutExtension(fileInfo.Name));
		}
	}

    // Every chunk starts out false because we haven't tried any backups yet
    public void LoadChunk(bool secondTry, string myFileName)
    {
        // Looks the controller up by object name, so this method does not depend on GetInfo having
        // run.
        gc = GameObject.Find("GameController").GetComponent<GameController>();

        string result = Application.persistentDataPath;
        if (gc.usingMyDocuments && !gc.macVersion && !gc.linuxVersion)
        {
            result = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Streets of Rogue";
        }

        // Load from backup
        if (secondTry)
        {
            // Only the name changes; the retry reads the backup file from the same folder.
            myFileName = "Backup" + myFileName;
        }

        // A missing file, main or backup, is skipped quietly. No exception is raised, so the
        // backup retry is reached only when a file exists but fails to open or deserialize.
        if (File.Exists(result + "/Chunks/" + myFileName + ".dat"))
        {
            try
            {
                ChunkData chunkData = null;

                if (!gc.switchVersion)
                {
                    BinaryFormatter binaryFormatter = new BinaryFormatter();
                    // BinaryFormatter's Binder takes part in resolving the type names stored in
                    // the stream, so it has to be assigned before Deserialize.
                    binaryFormatter.Binder = SaveDataBinder.ChunkFile;
                    FileStream fileStream = File.Open(result + "/Chunks/" + myFileName + ".dat", FileMode.Open);
                    chunkData = (ChunkData)binaryFormatter.Deserialize(fileStream);
                    Debug.LogError(chunkData.chunkName);
                    fileStream.Close();
                }

                // Appends to the controller's own ChunkLoadBasic list, not to the one on this
                // object.
                gc.chunkLoadBasic.chunkListBasic.Add(chunkData);
            }
            catch
            {
                // Retries only once: the recursive call passes secondTry as true with the original
                // name, so a backup that also fails ends with an error log and no further call.
                if (!secondTry)
                {
                    Debug.LogError("Failed to Load Chunk, Trying Backup");
                    this.LoadChunk(true, myFileName);
                }
                else
                {
                    Debug.LogError("Failed to Load Chunk!");
                }
            }
        }
    }
}

/// <summary>
/// Holds one agent's view of another: thisAgent owns the relationship and agent is the one it
/// concerns. SetRelType keeps thisAgent's relationship lists matched to relType, so assigning
/// relType directly skips that bookkeeping.
/// </summary>
[Serializable]
public class Relationship
{
	public Relationship()
	{
	}

    /// <summary>
    /// The "360" type returns hasLOS360 whatever checkedLOS360 holds. Any other value, including
    /// the default empty string, returns hasLOS while checkedLOS is true and hasLOS360 once
    /// checkedLOS is false.
    /// </summary>
    public bool HasLOS(string LOStype = "")
    {
        if (LOStype == "360")
        {
            if (this.checkedLOS360)
            {
                return this.hasLOS360;
            }
            return this.hasLOS360;
        }
        else
        {
            if (this.checkedLOS)
            {
                return this.hasLOS;
            }
            return this.hasLOS360;
        }
    }

    /// <summary>
    /// If either side has dontChangeRelationships, the requested value is replaced by Neutral.
    /// Aligned and Loyal add agent to their own list and to alignedLoyalList only when agent is not
    /// already in that own list, Hateful adds it to hateList, and each case removes agent from the
    /// lists its state excludes. A string that matches no case still sets relType but leaves
    /// relTypeCode and every list unchanged.
    /// </summary>
    public void SetRelType(string myRelType)
	{
		if (this.agent.dontChangeRelationships || this.thisAgent.dontChangeRelationships)
		{
			this.relType = "Neutral";
		}
		else
		{
			this.relType = myRelType;
		}
		string text = this.relType;
		if (text != null)
		{
            switch (text)
            {
                case "Neutral":
                    this.relTypeCode = relStatus.Neutral;
                    this.thisAgent.relationships.alignedList.Remove(this.agent);
                    this.thisAgent.relationships.loyalList.Remove(this.agent);
                    this.thisAgent.relationships.alignedLoyalList.Remove(this.agent);
                    this.thisAgent.relationships.hateList.Remove(this.agent);
                    break;
                case "Aligned":
                    this.relTypeCode = relStatus.Aligned;
                    if (!this.thisAgent.relationships.alignedList.Contains(this.agent))
                    {
                        this.thisAgent.relationships.alignedList.Add(this.agent);
                        this.thisAgent.relationships.alignedLoyalList.Add(this.agent);
                    }
                    this.thisAgent.relationships.loyalList.Remove(this.agent);
                    this.thisAgent.relationships.hateList.Remove(this.agent);
                    break;
                case "Loyal":
                    this.relTypeCode = relStatus.Loyal;
                    this.thisAgent.relationships.alignedList.Remove(this.agent);
                    if (!this.thisAgent.relationships.loyalList.Contains(this.agent))
                    {
                        this.thisAgent.relationships.loyalList.Add(this.agent);
                        this.thisAgent.relationships.alignedLoyalList.Add(this.agent);
                    }
                    this.thisAgent.relationships.hateList.Remove(this.agent);
                    break;
                case "Friendly":
                    this.relTypeCode = relStatus.Friendly;
                    this.thisAgent.relationships.alignedList.Remove(this.agent);
                    this.thisAgent.relationships.loyalList.Remove(this.agent);
                    this.thisAgent.relationships.alignedLoyalList.Remove(this.agent);
                    this.thisAgent.relationships.hateList.Remove(this.agent);
                    break;
                case "Annoyed":
                    this.relTypeCode = relStatus.Annoyed;
                    this.thisAgent.relationships.alignedList.Remove(this.agent);
                    this.thisAgent.relationships.loyalList.Remove(this.agent);
                    this.thisAgent.relationships.alignedLoyalList.Remove(this.agent);
                    this.thisAgent.relationships.hateList.Remove(this.agent);
                    break;
                // The string Hateful maps to the enum value Hostile, so the two names differ.
                case "Hateful":
                    this.relTypeCode = relStatus.Hostile;
                    this.thisAgent.relationships.alignedList.Remove(this.agent);
                    this.thisAgent.relationships.loyalList.Remove(this.agent);
                    this.thisAgent.relationships.alignedLoyalList.Remove(this.agent);
                    if (!this.thisAgent.relationships.hateList.Contains(this.agent))
                    {
                        this.thisAgent.relationships.hateList.Add(this.agent);
                    }
                    break;
                case "Submissive":
                    this.relTypeCode = relStatus.Submissive;
                    this.thisAgent.relationships.alignedList.Remove(this.agent);
                    this.thisAgent.relationships.loyalList.Remove(this.agent);
                    this.thisAgent.relationships.alignedLoyalList.Remove(this.agent);
                    this.thisAgent.relationships.hateList.Remove(this.agent);
                    break;
            }
        }
    }

	/// <summary>
	/// Unlike SetRelType, this only adds list entries, for Aligned, Loyal and Hateful, and removes
	/// none. It also checks only agent's dontChangeRelationships flag. When that flag is set,
	/// relType becomes Neutral and initialRelType keeps whatever it already held, which is the
	/// value the switch then reads.
	/// </summary>
	public void SetInitialRelType(string myRelType)
	{
		if (this.agent.dontChangeRelationships)
		{
			this.relType = "Neutral";
		}
		else
		{
			this.initialRelType = myRelType;
		}
		string text = this.initialRelType;
		if (text != null)
		{
            switch (text)
            {
                case "Neutral":
                    this.initialRelTypeCode = relStatus.Neutral;
                    break;
                case "Aligned":
                    this.initialRelTypeCode = relStatus.Aligned;
                    if (!this.thisAgent.relationships.alignedList.Contains(this.agent))
                    {
                        this.thisAgent.relationships.alignedList.Add(this.agent);
                        this.thisAgent.relationships.alignedLoyalList.Add(this.agent);
                    }
                    break;
                case "Loyal":
                    this.initialRelTypeCode = relStatus.Loyal;
                    if (!this.thisAgent.relationships.loyalList.Contains(this.agent))
                    {
                        this.thisAgent.relationships.loyalList.Add(this.agent);
                        this.thisAgent.relationships.alignedLoyalList.Add(this.agent);
                    }
                    break;
                case "Friendly":
                    this.initialRelTypeCode = relStatus.Friendly;
                    break;
                case "Annoyed":
                    this.initialRelTypeCode = relStatus.Annoyed;
                    break;
                case "Hateful":
                    this.initialRelTypeCode = relStatus.Hostile;
                    if (!this.thisAgent.relationships.hateList.Contains(this.agent))
                    {
                        this.thisAgent.relationships.hateList.Add(this.agent);
                    }
                    break;
                case "Submissive":
                    this.initialRelTypeCode = relStatus.Submissive;
                    break;
            }
        }
    }

	public float annoyedCountdown = 10f;

    public Agent agent;

    public Agent thisAgent;

    public string relType;

    public string initialRelType;

    public string relBeforeRage;

    public string relBeforeRageOtherAgent;

    /// <summary>
    /// Enum form of relType, set together with it by SetRelType; code that writes relType directly
    /// has to keep the two in step.
    /// </summary>
    public relStatus relTypeCode;

    public relStatus initialRelTypeCode;

    public relStatus relBeforeRageCode;

    public relStatus relBeforeRageOtherAgentCode;

    public float relHate;

    public float relHateBeforeRage;

    public int relStrikes;

    public Vector3 lastSawPosition;

    public float lastSawAngle;

    public float distance;

    /// <summary>
    /// Both checked flags start true, so until something clears them HasLOS reports hasLOS for
    /// ordinary checks and hasLOS360 for "360".
    /// </summary>
    public bool checkedLOS = true;

    public bool checkedLOS360 = true;

    public bool hasLOS;

    public bool hasLOS360;

    public bool didLOS360Check;

    public bool LOS360CheckResult;

    public bool didDeadBodySearch;

    public bool sawProjectileWeapon;

    public bool saidStrike1;

    public bool saidStrike2;

    public bool didAnger;

    public bool didHostile;

    public bool sawUnderBox;

    public bool sawBecomeHidden;

    public bool secretHate;

    public int hitNumberOfTimes;

    public int hitNumberOfTimesInCombat;

    public int damageDone;

    public int toldJoke;

    public bool canBeSetBack = true;
}

/// <summary>
/// Pairs a PlayfieldObject reference with a separately stored integer ID and a current and a
/// maximum interest value.
/// </summary>
[Serializable]
public class Interest
{
    public Interest()
    {
    }

    public PlayfieldObject playfieldObject;
    public int playfieldObjectID;
    public float interestValue;
    public float interestValueMax;
}

/// <summary>
/// Has the same shape as Interest but refers to a PatrolPoint and keeps no separate ID field.
/// </summary>
[Serializable]
public class PatrolPointInterest
{
    public PatrolPointInterest()
    {
    }

    public PatrolPoint patrolPoint;
    public float interestValue;
    public float interestValueMax;
}
