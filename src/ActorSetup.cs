/*
 * Applies per-character colors and textures to the skinned mesh renderers on an actor's direct
 * children. Start runs three steps in order: children are sorted into renderer fields by name,
 * then body and clothing materials are colored and textured, then the face gets its eye textures
 * and eye color. The later steps read only those fields, so a part that was not found is skipped.
 * Shader properties are set by name, such as _MainColor, _MainTexture and _SkinColor.
 */
using System;
using UnityScript.Lang;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ActorSetup : MonoBehaviour
{
	public Color acessoryColor;
	public Color acessory2Color;
	public Color hairColor;
	public Color skinColor;
	public Color eyesColor;
	public Color hatColor;
	public Color upperColor;
	public Color lowerColor;
	public Color shoesColor;
	public Texture2D acessoryTexture;
	public Texture2D acessory2Texture;
	public Texture2D hairTexture;
	public Texture2D hatTexture;
	public Texture2D faceTexture;
	public Texture2D eyes;
	public Texture2D eyesAlpha;
	public Texture2D upperTexture;
	public Texture2D lowerTexture;
	public Texture2D shoesTexture;
	private SkinnedMeshRenderer acessoryMesh;
	private SkinnedMeshRenderer acessory2Mesh;
	private SkinnedMeshRenderer faceMesh;
	private SkinnedMeshRenderer hairMesh;

	private SkinnedMeshRenderer hatMesh;
	private SkinnedMeshRenderer upperMesh;
	private SkinnedMeshRenderer lowerMesh;
	private SkinnedMeshRenderer shoesMesh;
	
	public ActorSetup() : base()
	{
	}
	
	public virtual void Start()
	{
		// This must run first, because SetupCharacter and SetEyes read only the renderer fields it
		// fills, and those fields are null before it runs.
		FetchMeshRenderers();
		SetupCharacter();
		SetEyes();
	}
	
	public virtual void FetchMeshRenderers()
	{
		object o;
		Transform child;
		// Only direct children are visited. The checks run in a fixed order and stop at the first
		// match, so a child named HairHat counts as hair, and a later child of the same kind
		// overwrites an earlier one.
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(transform);
		while (enumerator.MoveNext())
		{
			o = enumerator.Current;
			child = o as Transform;
			UnityRuntimeServices.Update(enumerator, o);
			if (child.name.Contains("Face"))
			{
				faceMesh = child.GetComponent<SkinnedMeshRenderer>();
				continue;
			}
			if (child.name.Contains("Acessory"))
			{
				// The first Acessory child fills acessoryMesh and every later one goes to
				// acessory2Mesh, so with three such children the third replaces the second.
				if (!acessoryMesh)
				{
					acessoryMesh = child.GetComponent<SkinnedMeshRenderer>();
				}
				else
				{
					acessory2Mesh = child.GetComponent<SkinnedMeshRenderer>();
				}
				continue;
			}
			if (child.name.Contains("Hair"))
			{
				hairMesh = child.GetComponent<SkinnedMeshRenderer>();
				continue;
			}
			if (child.name.Contains("Hat"))
			{
				hatMesh = child.GetComponent<SkinnedMeshRenderer>();
				continue;
			}
			if (child.name.Contains("Upper"))
			{
				upperMesh = child.GetComponent<SkinnedMeshRenderer>();
				continue;
			}
			if (child.name.Contains("Lower"))
			{
				lowerMesh = child.GetComponent<SkinnedMeshRenderer>();
				continue;
			}
			if (child.name.Contains("Shoes"))
			{
				shoesMesh = child.GetComponent<SkinnedMeshRenderer>();
			}
		}
	}
	
	public virtual void SetupCharacter()
	{
		// Reading material or materials gives this renderer its own material copies in Unity, so
		// other actors that share the asset are not recolored.
		if (acessoryMesh)
		{
			if (acessoryTexture)
			{
				acessoryMesh.material.SetTexture("_MainTexture", acessoryTexture);
			}
			acessoryMesh.material.SetColor("_MainColor", acessoryColor);
		}
		if (acessory2Mesh)
		{
			if (acessory2Texture)
			{
				acessory2Mesh.material.SetTexture("_MainTexture", acessory2Texture);
			}
			acessory2Mesh.material.SetColor("_MainColor", acessory2Color);
		}
		if (faceMesh)
		{
			// The face gets the skin color and, if one is set, a detail texture; eye settings are
			// left to SetEyes.
			faceMesh.material.SetColor("_SkinColor", skinColor);
			if (faceTexture)
			{
				faceMesh.material.SetTexture("_Detail", faceTexture);
			}
		}
		if (upperMesh)
		{
			// Skin tone is applied only to meshes with two or more materials: it goes to slot 0
			// when that shader has _SkinColor, otherwise to slot 1.
			if (upperMesh.materials.Length > 1)
			{
				if (upperMesh.materials[0].HasProperty("_SkinColor"))
				{
					upperMesh.materials[0].SetColor("_SkinColor", skinColor);
				}
				else
				{
					upperMesh.materials[1].SetColor("_SkinColor", skinColor);
				}
			}
		}
		if (upperMesh)
		{
			// The clothing color goes to the first material if it has _MainColor, otherwise to
			// slot 1, as with skin in slot 0 and cloth in slot 1.
			if (upperMesh.material.HasProperty("_MainColor"))
			{
				upperMesh.material.SetColor("_MainColor", upperColor);
			}
			else
			{
				upperMesh.materials[1].SetColor("_MainColor", upperColor);
			}
		}
		// The texture needs an Upper child's renderer as well.
		if (upperTexture && upperMesh)
		{
			upperMesh.material.SetTexture("_MainTexture", upperTexture);
		}
		if (lowerMesh)
		{
			if (lowerMesh.materials.Length > 1)
			{
				if (lowerMesh.materials[0].HasProperty("_SkinColor"))
				{
					lowerMesh.materials[0].SetColor("_SkinColor", skinColor);
				}
				else
				{
					lowerMesh.materials[1].SetColor("_SkinColor", skinColor);
				}
			}
		}
		if (lowerMesh)
		{
			if (lowerMesh.material.HasProperty("_MainColor"))
			{
				lowerMesh.material.SetColor("_MainColor", lowerColor);
			}
			else
			{
				lowerMesh.materials[1].SetColor("_MainColor", lowerColor);
			}
		}
		if (lowerTexture && lowerMesh)
		{
			lowerMesh.material.SetTexture("_MainTexture", lowerTexture);
		}
		if (shoesMesh)
		{
			if (shoesMesh.materials.Length > 1)
			{
				if (shoesMesh.materials[0].HasProperty("_SkinColor"))
				{
					shoesMesh.materials[0].SetColor("_SkinColor", skinColor);
				}
				else
				{
					shoesMesh.materials[1].SetColor("_SkinColor", skinColor);
				}
			}
		}
		if (shoesMesh)
		{
			if (shoesMesh.material.HasProperty("_MainColor"))
			{
				shoesMesh.material.SetColor("_MainColor", shoesColor);
			}
			else
			{
				shoesMesh.materials[1].SetColor("_MainColor", shoesColor);
			}
			// The shoe texture is set without checking shoesTexture, and its slot is chosen the
			// same way as the color's.
			if (shoesMesh.material.HasProperty("_MainTexture"))
			{
				shoesMesh.material.SetTexture("_MainTexture", shoesTexture);
			}
			else
			{
				shoesMesh.materials[1].SetTexture("_MainTexture", shoesTexture);
			}
		}
		if (hairMesh)
		{
			hairMesh.material.SetColor("_MainColor", hairColor);
		}
		if (hairTexture && hairMesh)
		{
			hairMesh.material.SetTexture("_MainTexture", hairTexture);
		}
		if (hatMesh)
		{
			hatMesh.material.SetColor("_MainColor", hatColor);
		}
		if (hatTexture && hatMesh)
		{
			hatMesh.material.SetTexture("_MainTexture", hatTexture);
		}
	}
	
	public virtual void SetEyes()
	{
		// Without a face renderer there is nowhere to put the eye textures or color.
		if (!faceMesh)
		{
			return;
		}
		if (eyes)
		{
			faceMesh.material.SetTexture("_Eyes", eyes);
		}
		if (eyesAlpha)
		{
			faceMesh.material.SetTexture("_PupilMask", eyesAlpha);
		}
		// The field itself is set to alpha 1 before it is sent, so eyesColor keeps alpha 1
		// afterward.
		eyesColor.a = 1;
		faceMesh.material.SetColor("_EyeColor", eyesColor);
	}

	public virtual void Main()
	{
	}
}
