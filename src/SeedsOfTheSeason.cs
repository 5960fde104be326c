/*
 * At start, dresses the three seed bags for the current season. In summer and autumn each bag gets
 * the material at the same index, in winter all three bags are deactivated, and in spring the
 * scene's materials stay. Each array needs at least three entries.
 */
using UnityEngine;

[System.Serializable]
public class SeedsOfTheSeason : MonoBehaviour{

	public MeshRenderer[] bagOfSeeds;
	public Material[] summerMaterials;
	public Material[] autumnMaterials;

	
	public virtual void  Start (){
		// The season is read only once, so a later season change leaves the bags as they are.
		Season season		=	EnvironmentController.single.curSeason;
		switch(season)	{
		case(Season.SUMMER):
			bagOfSeeds[0].material	=	summerMaterials[0];
			bagOfSeeds[1].material	=	summerMaterials[1];
			bagOfSeeds[2].material	=	summerMaterials[2];
		break;
		case(Season.AUTUMN):
			bagOfSeeds[0].material	=	autumnMaterials[0];
			bagOfSeeds[1].material	=	autumnMaterials[1];
			bagOfSeeds[2].material	=	autumnMaterials[2];
		break;
		case(Season.WINTER):
			bagOfSeeds[0].gameObject.SetActive(false);
			bagOfSeeds[1].gameObject.SetActive(false);
			bagOfSeeds[2].gameObject.SetActive(false);
		break;
		}
	}

   
	
}
