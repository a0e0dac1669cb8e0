/*
 * Swaps the materials on a list of mesh renderers between a solid set and a see-through set held
 * by TextureManager. Each replacement is chosen from the prefix of the renderer's current shared
 * material name. Each swap also moves the mesh to a layer: 0 for the solid set and 12 for the
 * alpha set. ChangeLayerToGreenOutline and ChangeLayerToDefault switch between layers 13 and 12
 * without touching materials.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Zmiana materiałow obiektu

public class MaterialChanger : MonoBehaviour
{
	public List<MeshRenderer> meshesToChangeMaterial;

	public void ChangeToConstMaterial()
	{
		for (int i = 0, n = meshesToChangeMaterial.Count; i < n; i++)
		{
			MeshRenderer mesh = meshesToChangeMaterial[i];

			// A null entry is skipped; the meshes after it are still changed.
			if (mesh == null)
			{
				continue;
			}

			// Prefixes are tested in order and the first match wins. The "diffuse" test is
			// case-sensitive, while the others are lowercased first, so both "Addons" and "addons"
			// match below.
			if (mesh.sharedMaterial.ToString().StartsWith("diffuse"))
			{
				mesh.material = TextureManager.Instance.diffuseSolnomex;
			}
			else if (mesh.sharedMaterial.ToString().ToLower().StartsWith("addons"))
			{
				mesh.material = TextureManager.Instance.Addons;
			}
			else if (mesh.sharedMaterial.ToString().ToLower().StartsWith("alphas"))
			{
				mesh.material = TextureManager.Instance.Alphas;
			}
			else if (mesh.sharedMaterial.ToString().ToLower().StartsWith("entourage"))
			{
				mesh.material = TextureManager.Instance.entourage;
			}
			else if (mesh.sharedMaterial.ToString().ToLower().StartsWith("kwiaty"))
			{
				mesh.material = TextureManager.Instance.kwiaty;
			}
			else if (mesh.sharedMaterial.ToString().ToLower().StartsWith("dzbany"))
			{
				mesh.material = TextureManager.Instance.dzbany;
			}
			else if (mesh.sharedMaterial.ToString().ToLower().StartsWith("pufki"))
			{
				mesh.material = TextureManager.Instance.pufki;
			}
			else if (mesh.sharedMaterial.ToString().ToLower().StartsWith("stol"))
			{
				mesh.material = TextureManager.Instance.stoly;
			}

			// The layer is set even when no prefix matched and the material was left as it was.
			mesh.gameObject.layer = 0;
		}
	}

	/// <summary>
	/// Mirrors ChangeToConstMaterial, but every prefix test here is case-sensitive. "Addons" and
	/// "Alphas" match only when capitalized, and the other prefixes only in lowercase.
	/// </summary>
	public void ChangeToAlphaMaterial()
	{
		for (int i = 0, n = meshesToChangeMaterial.Count; i < n; i++)
		{
			MeshRenderer mesh = meshesToChangeMaterial[i];

			if (mesh == null)
			{
				continue;
			}

			if (mesh.sharedMaterial.ToString().StartsWith("diffuse"))
			{
				mesh.material = TextureManager.Instance.diffuseSolnomexAlpha;
			}
			else if (mesh.sharedMaterial.ToString().StartsWith("Addons"))
			{
				mesh.material = TextureManager.Instance.AddonsAlpha;
			}
			else if (mesh.sharedMaterial.ToString().StartsWith("Alphas"))
			{
				mesh.material = TextureManager.Instance.AlphasAlpha;
			}
			else if (mesh.sharedMaterial.ToString().StartsWith("entourage"))
			{
				mesh.material = TextureManager.Instance.entourageAlpha;
			}
			else if (mesh.sharedMaterial.ToString().StartsWith("kwiaty"))
			{
				mesh.material = TextureManager.Instance.kwiaty_alpha;
			}
			else if (mesh.sharedMaterial.ToString().StartsWith("dzbany"))
			{
				mesh.material = TextureManager.Instance.dzbany_alpha;
			}
			else if (mesh.sharedMaterial.ToString().StartsWith("pufki"))
			{
				mesh.material = TextureManager.Instance.pufki_alpha;
			}
			else if (mesh.sharedMaterial.ToString().StartsWith("stol"))
			{
				mesh.material = TextureManager.Instance.stoly_alpha;
			}

			// Layer 12 is also the layer that ChangeLayerToDefault restores.
			mesh.gameObject.layer = 12;
		}
	}

	public void ChangeLayerToGreenOutline()
	{
		meshesToChangeMaterial.ForEach(x =>
		{
			ChangeLayerTo(13, x);
		});
	}

	public void ChangeLayerToDefault()
	{
		meshesToChangeMaterial.ForEach(x =>
		{
			ChangeLayerTo(12, x);
		});
	}

	/// <summary>
	/// Null entries return early, so the ForEach callers pass over missing renderers.
	/// </summary>
	private void ChangeLayerTo(int layerNumber, MeshRenderer mesh)
	{
		if (mesh == null)
		{
			return;
		}

		mesh.gameObject.layer = layerNumber;
	}
}
