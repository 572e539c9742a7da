using UnityEngine;

namespace tk2dRuntime
{
	/// <summary>
	/// Implement this on custom components to check for sprite collection upgrade / materials rebuild in the editor.
	/// </summary>
	public interface ISpriteCollectionForceBuild 
	{
		/// <summary>
		/// Returns true if the given sprite collection is in use
		/// </summary>
		bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);

		/// <summary>
		/// Forces a build. Should complete within the function.
		/// </summary>
		void ForceBuild();
	}
}
