/*
 * Holds per-season looks for one shared material and applies one of three modes: shifting the
 * texture offset to a quadrant of an atlas, setting a tint color, or swapping the texture. Offset
 * wins over color when both flags are set.
 */
using UnityEngine;
using System;

[Serializable]
public class SeasonalMaterial {

	public Material material;

	public Texture2D[] textures;
	public bool changeByOffset;
	public bool changeByMaterialColor;
	public Color[] colors;


	public SeasonalMaterial () {
		this.textures = new Texture2D [5];
		this.colors = new Color [4];
	}

	public virtual void SetSeason (Season season) {
		if (this.changeByOffset) this.SetOffset(season);
		else if (this.changeByMaterialColor) this.ChangeMaterialColor(season);
		else this.ChangeTexture(season);
	}

	public virtual void ChangeTexture (Season season) {
		// Textures are indexed by the season's integer value; a missing texture or material leaves
		// the material unchanged.
		if (this.textures[(int)season] && this.material) {
			this.material.mainTexture = this.textures[(int)season];
			this.material.SetTexture("_MainTexture", this.textures[(int)season]);
		}
	}

	public virtual void ChangeMaterialColor (Season season) {
		// Colors are read at the season value minus one, unlike textures, which use the season
		// value directly.
		if (this.material.HasProperty("_MainColor"))
			this.material.SetColor("_MainColor", colors[(int)season-1]);
		else this.material.SetColor("_Color", colors[(int)season-1]);
	}

	public virtual void SetOffset(Season season) {
		if (this.material) {
			this.material.mainTextureOffset = MaterialOffset(season);
			this.material.SetTextureOffset("_MainTexture", MaterialOffset(season));
		}
	}

	public virtual Vector2 MaterialOffset (Season season) {
		Vector2 newOffset;
		newOffset = default(Vector2);
		if (season == Season.SPRING) {
			newOffset = new Vector2(0, 0);
		}
		else if (season == Season.SUMMER) {
			newOffset = new Vector2(0.5f, 0);
		}
		else if (season == Season.AUTUMN) {
			newOffset = new Vector2(0, 0.5f);
		}
		else if (season == Season.WINTER) {
			newOffset = new Vector2(0.5f, 0.5f);
		}
		return newOffset;
	}
}
