/*
 * Models one farm tile: whether it is plowed and wet, what seed grows there and at which stage,
 * how damaged it is, and whether wild grass or a diseased plant blocks it. Tools call the
 * Use...Here methods, and PassDay advances growth, applies damage and may unplow empty tiles.
 * Nearly every change ends in CheckChanges, which picks the tile mesh from EnvironmentController.
 * Plant prefabs come from db.editablePlants indexed by seed type and are parented to the tile.
 * SaveableSoil carries the persistent fields in and out.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Serializable copy of Soil's persistent state. Plant objects, the level name and soilObstructed
/// are not stored here; the grass and disease flags let SetSoil rebuild them.
/// </summary>
[System.Serializable]
public class SaveableSoil {
	
	public string soilNumber;
	public bool isWet;
	public bool isPlowed;
	public SeedType seedPlantedHere;
	public ItemIndex crop;
	public int cropAmount;
	public int plantStage;
	public int plantDays;
	public int damage;
	public bool newStage;
	public bool plantDiseased;
	public bool wildGrass;
	
	
}

[System.Serializable]
public class Soil : MonoBehaviour {

	/// <summary>
	/// Incremented as each Soil's Start runs; nothing here decrements it.
	/// </summary>
	public static int soilCount;
	//Specifies wether each tile is wet or not, plowed or not, and so on...

	public   static     Database    db;
	/// <summary>
	/// SetSoilNumber builds this from the parent and object names; SaveableSoil copies it.
	/// </summary>
	public 	string 		soilNumber;
	
	public 	bool 			isWet;
	public 	bool 			isPlowed;
	public 	SeedType 		seedPlantedHere;
	public 	ItemIndex 		crop;
	public 	int 			cropAmount;
	/// <summary>
	/// Stage 0 means nothing is planted. Stage 1 is a fresh seed, shown only through the seed tile
	/// mesh. Each stage n above 1 shows stagePlants[n-2], and stage stagePlants.Length+1 is ripe
	/// and yields a crop.
	/// </summary>
	public 	int 			plantStage;
	/// <summary>
	/// Counts days toward the next stage. It grows only on wet tiles past stage 0 and returns to 0
	/// at each stage change.
	/// </summary>
	public 	int 			plantDays;
	/// <summary>
	/// Goes up one point for each damaging event on a dry planted tile and down one otherwise; once
	/// it passes 2, the event's outcome fires.
	/// </summary>
	public 	int 			damage;
	/// <summary>
	/// Set when the stage changes, so that CheckForPlantObject swaps in the prefab for the new
	/// stage.
	/// </summary>
	public 	bool 			newStage;
	public GameObject plantObject;
	/// <summary>
	/// Level name compared with the loaded level to decide whether the plant object is active.
	/// </summary>
	public string soilIsOnLevel;
	/// <summary>
	/// True while wild grass or a diseased plant occupies the tile; hoeing is refused then.
	/// </summary>
	public bool soilObstructed;
	public bool plantDiseased;
	public bool wildGrass;

	public SaveableSoil saveableSoil;

	/// <summary>
	/// Counts the tile at once but builds its state one frame later.
	/// </summary>
	public virtual IEnumerator Start () {
		soilCount++;
		yield return null;
		SetSoil();
	}

	/// <summary>
	/// For example, a tile named Tile3 under a parent named Field1 gets "Field1/Tile3"; the tile
	/// must have a parent.
	/// </summary>
	public virtual void  SetSoilNumber (){
		soilNumber	=	transform.parent.name	+	"/"	    +	gameObject.name;
	}
	/// <summary>
	/// Rebuilds the tile from its stored state: the stage check, the plant object, watering by
	/// rain, then grass or disease from the saved flags. ShouldHidePlant runs again at the end
	/// because the grass and disease objects are created after the first call.
	/// </summary>
	public virtual void  SetSoil (){
		CheckPlantStage();
		CheckForPlantObject();
		ShouldHidePlant();
		if(EnvironmentController.single.isWet)
			UseWateringCanHere();
		InstantiateWildGrass();
		InstantiateDiseasedPlant();
		ShouldHidePlant();
		CheckChanges();
	}
	/// <summary>
	/// In winter only disease is checked: growth, damage, unplowing and the mesh refresh are all
	/// skipped.
	/// </summary>
	public virtual void  PassDay ( int days  ){
		
		if(EnvironmentController.single.curSeason	==	Season.WINTER){
			CheckDiseasePlant();
		}else{
			if(seedPlantedHere		!=	SeedType.NONE)
				if(isWet){
					if(plantStage > 0)
						plantDays									+=   	days;
				}
				else
					ApplyDamage("Dry Soil");
		
			// On a dry planted tile this counts as one more damage point. On a wet or empty tile,
			// ApplyDamage resets the tile at once for a season mismatch.
			if(EnvironmentController.single.curSeason	!=	Database.db.editablePlants[(int)seedPlantedHere].season)
				ApplyDamage("Wrong Season");	
			
			CheckPlantStage();
			// Time damage still sees the day's wetness, because isWet is cleared only below. A
			// planted tile left dry gets Dry Soil and Time points, so from 0 damage one dry day
			// reaches 2, and the next day's Dry Soil point makes 3 and resets it.
			ApplyDamage("Time");
			
			// An empty tile loses its plowing with a 40% chance each non-winter day.
			RandomUnplowTile();
			// Wetness lasts one day; on a rainy day plowed tiles are wet again right after.
			isWet		=	false;
			if(EnvironmentController.single.isWet)
				UseWateringCanHere();

			CheckForPlantObject();
			CheckChanges();
		}
	}

	public virtual void OnLevelWasLoaded() {
		ShouldHidePlant();
	}

	/// <summary>
	/// Refused while the tile is blocked and in winter. Hoeing an already plowed tile only
	/// re-applies rain and refreshes the mesh.
	/// </summary>
	public virtual void  UseHoeHere (){
		if( !soilObstructed  && EnvironmentController.single.curSeason	!=	Season.WINTER){
			if(!isPlowed)
				isPlowed	                     =	 true;		
			
			if(EnvironmentController.single.isWet)
				     UseWateringCanHere();
			
			CheckChanges();
		}
	}
	public virtual void  UseSickleHere (){
		if (plantObject)
			ApplyDamage("Sickle");
	}
	/// <summary>
	/// An unplowed tile can't be wetted, so neither rain nor the can does anything until the tile
	/// is hoed.
	/// </summary>
	public virtual void  UseWateringCanHere (){
		if(isPlowed){
			isWet               =   true;
		 	CheckChanges();
		}
	}
	/// <summary>
	/// Only a plowed, empty tile accepts a seed; it starts at stage 1 with no plant object.
	/// </summary>
	public virtual void  ThrowSeedHere ( SeedType seed  ){
		if(isPlowed && seedPlantedHere	==	SeedType.NONE){
			seedPlantedHere		=	seed;
			plantStage			=	1;
		}
		CheckChanges();
	}
	public virtual void  UseHammerHere (){
		ApplyDamage("Hammer");
	}

	/// <summary>
	/// Only wet tiles grow, and at most one stage per call, once plantDays exceeds
	/// stageDays[plantStage-1]. For example, with two stage prefabs the plant can reach stage 3,
	/// which sets the plant's crop item and one unit to harvest. A planted seed needs plantStage of
	/// at least 1 here.
	/// </summary>
	public virtual void CheckPlantStage (){
		if(seedPlantedHere	!=	SeedType.NONE && isWet && plantStage < db.editablePlants[(int)seedPlantedHere].stagePlants.Length+1){
			
			if(plantDays > db.editablePlants[(int)seedPlantedHere].stageDays[plantStage-1]){
				plantDays	=	0;
				plantStage++;
				newStage	=	true;
			}
			if (plantStage == db.editablePlants[(int)seedPlantedHere].stagePlants.Length+1) {
				crop		=	db.editablePlants[(int)seedPlantedHere].cropItem;
				cropAmount	=	1;
			}
		}
	}
	/// <summary>
	/// From stage 2 the prefab stagePlants[plantStage-2] is created under the tile when the stage
	/// changed or none exists. On a seedless tile, any plant object is destroyed, including grass
	/// or disease objects, which is why SetSoil creates those afterward.
	/// </summary>
	public virtual void  CheckForPlantObject (){
		if(seedPlantedHere	!=	SeedType.NONE){
			if(plantStage > 1 && newStage){
				if(plantObject)
					Object.Destroy(plantObject);	
				plantObject					=	(GameObject)Instantiate(db.editablePlants[(int)seedPlantedHere].stagePlants[plantStage-2],transform.position,Quaternion.identity);
				plantObject.transform.parent = transform;
				newStage					=	false;
				ShouldHidePlant();
			}else
			if(plantStage > 1 && plantObject == null){
				plantObject					=	(GameObject)Instantiate(db.editablePlants[(int)seedPlantedHere].stagePlants[plantStage-2],transform.position,Quaternion.identity);
				plantObject.transform.parent = transform;
				newStage					=	false;			
				ShouldHidePlant();
			}
		}else
			if(plantObject)
				Object.Destroy(plantObject);	
	}
	/// <summary>
	/// A regrowing plant loses one crop unit, and at zero it steps back a stage to regrow. For
	/// example, ripe stage 3 drops to stage 2, and stagePlants[0] replaces the ripe prefab. Other
	/// plants clear the tile, including plowing and wetness.
	/// </summary>
	public virtual void  HarvestThis (){
		if(db.editablePlants[(int)seedPlantedHere].regrows){
			cropAmount--;
			if(cropAmount	==	0){
				crop						=	ItemIndex.NONE;
				plantStage--;
				newStage					=	true;
				CheckChanges();
				CheckForPlantObject();
			}
		}
		else
		{
			isPlowed						=	false;
			isWet							=	false;
			crop							=	ItemIndex.NONE;
			seedPlantedHere					=	SeedType.NONE;
			cropAmount						=	0;
			plantStage						=	0;
			newStage						=	true;
			CheckChanges();
			CheckForPlantObject();
		}
		
	}
	/// <summary>
	/// Random.value gives a number from 0 to 1, so rolls below 0.4 unplow the tile.
	/// </summary>
	public virtual void  RandomUnplowTile (){
		if(seedPlantedHere == SeedType.NONE)
			if(Random.value < 0.4f)
				isPlowed	=	false;
	}
	/// <summary>
	/// A sickle used on a plant resets the tile at once. On a dry planted tile every other type
	/// adds a point, and past 2 Time makes the plant diseased while any other type resets the tile.
	/// On a wet or empty tile, Wrong Season resets it and other types remove one point.
	/// </summary>
	public virtual void  ApplyDamage ( string damageType  ){
		if(damageType == "Sickle" && plantObject)	{
			CutPlantOnSoil();
		}else
			//There's a plant here and it's dry
			if(seedPlantedHere != SeedType.NONE && isWet == false){
				damage++;
				if(damage > 2){
					switch(damageType)	{
					 case("Time"):
						CheckDiseasePlant();
						break;
					 case("Hammer"):
						ResetSoil();
						break;
					 case("Dry Soil"):
						ResetSoil();
						break;
					 default:
						ResetSoil();
						break;
					}
				}
			}else
				if(damageType == "Wrong Season"){
					ResetSoil();
				}else
					//The plant is wet and it's all ok
					if(damage > 0)
						damage--;
		
		CheckChanges();				
	}
	/// <summary>
	/// An unplowed tile shows the normal mesh. A plowed tile with no seed or a grown plant shows
	/// the wet or plowed mesh, and a stage-1 seed shows the seed versions of those.
	/// </summary>
	public virtual void  CheckChanges (){
		if(isPlowed == false)
			    GetComponent<MeshFilter>().mesh = EnvironmentController.NormalTile();
		else {
			if(seedPlantedHere == SeedType.NONE || plantStage > 1){
		       if(isWet)
					GetComponent<MeshFilter>().mesh = EnvironmentController.WaterTile();
		       else
					if(isPlowed)
						GetComponent<MeshFilter>().mesh = EnvironmentController.PlowTile();
			}else if(seedPlantedHere != SeedType.NONE && (plantStage == 1)){
		       if(isWet)
					GetComponent<MeshFilter>().mesh = EnvironmentController.WaterSeedTile();
		       else
					if(isPlowed)
						GetComponent<MeshFilter>().mesh = EnvironmentController.PlowSeedTile();
			}else
				if(soilObstructed){
					CheckForWildGrass();
				}
		}
	}
	
	/// <summary>
	/// Unlike InstantiateWildGrass, this also sets the wildGrass flag and applies level visibility.
	/// </summary>
	public virtual void  CheckForWildGrass (){
		plantObject					=	(GameObject)Instantiate(EnvironmentController.single.wildGrass,transform.position,Quaternion.identity);
		plantObject.transform.parent =	transform;
		soilObstructed				=	true;
		wildGrass					=	true;	
		plantDiseased				=	false;
		ShouldHidePlant();
	}
	/// <summary>
	/// Restores grass from the saved flag; SetSoil applies visibility afterward.
	/// </summary>
	public virtual void  InstantiateWildGrass (){
		if(wildGrass){
			plantObject					=	(GameObject)Instantiate(EnvironmentController.single.wildGrass,transform.position,Quaternion.identity);
			plantObject.transform.parent =	transform;
			soilObstructed				=	true;
			plantDiseased				=	false;
		}
	}	
	/// <summary>
	/// Turns a plant on an unblocked tile, or any blocked tile in winter, into a diseased plant.
	/// The diseased plant blocks and unplows the tile, and the seed and stage are kept.
	/// DestroyImmediate removes the old object before its replacement is created.
	/// </summary>
	public virtual void  CheckDiseasePlant (){
		if((plantObject &&  soilObstructed == false) || (soilObstructed && EnvironmentController.single.curSeason	==	Season.WINTER)){
			soilObstructed				=	true;
			wildGrass					=	false;
			plantDiseased				=	true;
			isPlowed					=	false;
			Object.DestroyImmediate(plantObject);
			plantObject					=	(GameObject)Instantiate(EnvironmentController.single.diseasedPlant,transform.position,Quaternion.identity);
			plantObject.transform.parent =	transform;
			
		}
		ShouldHidePlant();
	}
	/// <summary>
	/// Restores a diseased plant from the saved flag, with the same blocking and unplowing as
	/// CheckDiseasePlant.
	/// </summary>
	public virtual void  InstantiateDiseasedPlant(){
		if(plantDiseased){
			soilObstructed				=	true;
			wildGrass					=	false;
			isPlowed					=	false;
			plantObject					=	(GameObject)Instantiate(EnvironmentController.single.diseasedPlant,transform.position,Quaternion.identity);
			plantObject.transform.parent =	transform;
		}
	}
	public virtual void  CutPlantOnSoil (){
		ResetSoil();
	}
	//This one destroys all the plant on this soil.
	public virtual void  ResetSoil (){
		if(plantObject)
			Object.Destroy(plantObject);
		// Plowing and wetness are kept, so the tile stays ready to replant.
		plantObject							=		null;
		seedPlantedHere						=		SeedType.NONE;
		crop								=		ItemIndex.NONE;
		soilObstructed						=		false;
		damage								=		0;
		plantDays							=		0;
		cropAmount							=		0;
		plantStage							=		0;
		plantDiseased						=		false;
		wildGrass							=		false;
		CheckChanges();
	}
	/// <summary>
	/// The plant is active only while the loaded level's name equals soilIsOnLevel, and is
	/// deactivated in any other level.
	/// </summary>
	public virtual void  ShouldHidePlant (){
		if(plantObject != null){
			if(Application.loadedLevelName != soilIsOnLevel)
				plantObject.SetActive(false);
			else 
				plantObject.SetActive(true);
		}
	}

	
	/// <summary>
	/// Each call replaces saveableSoil with a new snapshot.
	/// </summary>
	public virtual void SetSaveableSoil () {
		saveableSoil				=	new SaveableSoil();
		saveableSoil.soilNumber		=	soilNumber;
		saveableSoil.isWet			=	isWet;
		saveableSoil.isPlowed		=	isPlowed;
		saveableSoil.seedPlantedHere=	seedPlantedHere;
		saveableSoil.crop			=	crop;
		saveableSoil.cropAmount		=	cropAmount;
		saveableSoil.plantStage		=	plantStage;
		saveableSoil.plantDays		=	plantDays;
		saveableSoil.damage			=	damage;
		saveableSoil.newStage		=	newStage;
		saveableSoil.plantDiseased	=	plantDiseased;
		saveableSoil.wildGrass		=	wildGrass;
	}
	/// <summary>
	/// Only fields are restored; meshes and plant objects change when SetSoil or CheckChanges next
	/// run. saveableSoil must already be set.
	/// </summary>
	public virtual void LoadFromSaveableSoil () {
		isWet			=	saveableSoil.isWet;
		isPlowed		=	saveableSoil.isPlowed;
		seedPlantedHere	=	saveableSoil.seedPlantedHere;
		crop			=	saveableSoil.crop;
		cropAmount		=	saveableSoil.cropAmount;
		plantStage		=	saveableSoil.plantStage;
		plantDays		=	saveableSoil.plantDays;
		damage			=	saveableSoil.damage;
		newStage		=	saveableSoil.newStage;
		plantDiseased	=	saveableSoil.plantDiseased;
		wildGrass		=	saveableSoil.wildGrass;
	}
}
