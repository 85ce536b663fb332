/*
 * Gathers a GameObject's child renderers, minus excluded ones, and hands out a material instance
 * for each. Materials reads Renderer.material, which makes a separate instance per renderer, and
 * records every instance so OnDestroy can destroy them along with the component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// Get materials by renderers list.
	/// </summary>
	public class MaterialsContainer : MonoBehaviour
	{
		#region Inspector variables
	
		/// <summary> Decal renderers - set according to renderers in view. </summary>
		[SerializeField]
		private List<Renderer> renderers;

		/// <summary>
		/// Renderers with this tag are excluded when the list is built from the hierarchy.
		/// </summary>
		[SerializeField] 
		private string ignoreTag = "IgnoreMaterials";
	
		#endregion

		#region Private variables
	
		/// <summary> Exploded materials. </summary>
		private Dictionary<Renderer, Material> materials;
	
		/// <summary>
		/// Every instance created by Materials, kept so OnDestroy can destroy it.
		/// </summary>
		private List<Material> allMaterials;

		#endregion

		#region Public properties

		 /// <summary> Materials which got from renderers list. </summary>
		public Dictionary<Renderer, Material> Materials
		{
			get
			{
				// Built once, so a later InitRenderers(true) does not refresh this map. Null
				// entries are logged and skipped.
				if (materials == null)
				{
					InitRenderers();
					
					materials = new Dictionary<Renderer, Material>(renderers.Count);
					allMaterials = new List<Material>();
					
					Renderer r = null;
					
					for (int i = 0; i < renderers.Count; ++i)
					{
						r = renderers[i];
						
						if (r == null)
						{
							Debug.LogError("Alarm!!! " 
							               + name 
							               + ", some renderer in MaterialsContainer is NONE: " + name, gameObject);
						}
						else
						{
							Material material = r.material;
							
							materials[renderers[i]] = material;
							
							allMaterials.Add(material);
						}
					}
				}
				
				return materials;
			}
		}
		
		public List<Renderer> Renderers
		{
			get
			{
				InitRenderers();
				return renderers;
			}
		}

		#endregion

		#region Main logic methods

		public void InitRenderers(bool force = false)
		{
			// A list filled in the inspector is kept unless force is set. Otherwise all child
			// renderers are gathered, inactive ones included. Contains is case-sensitive, so
			// "hadow" drops names with either Shadow or shadow, and sticker and particle renderers
			// are dropped too.
			if (force == false && renderers != null && renderers.Count > 0)
			{
				return;
			}

			renderers = new List<Renderer>(GetComponentsInChildren<Renderer>(true));

			renderers.RemoveAll(x => 
			                    x.name.Contains("hadow") || 
			                    x.CompareTag(ignoreTag) || 
			                    x.GetComponent<StickerKit>() != null ||
			                    x.GetComponent<ParticleSystem>() != null);
		}
	
		private void OnDestroy()
		{
			// Material instances are destroyed here, in the editor and in a built player alike.
			if (allMaterials == null)
			{
				// Null when Materials was never read, so no instances exist.
				return;
			}
			
			for (int i = 0; i < allMaterials.Count; ++i)
			{
				if (allMaterials[i] == null)
				{
					continue;
				}
				
				Destroy(allMaterials[i]);
			}
		}
		#endregion
	}
}
