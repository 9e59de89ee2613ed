/*
 * A Unity property attribute that stores the name of the field holding the atlas asset.
 */
using UnityEngine;
using Spine.Unity;

namespace Spine.Unity
{
	public class SpineAtlasRegion : PropertyAttribute
	{
		public string atlasAssetField;

		public SpineAtlasRegion(string atlasAssetField = "")
		{
			this.atlasAssetField = atlasAssetField;
		}
	}
}
