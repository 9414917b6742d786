using System;
using System.Collections;
using System.IO;

namespace Arkanoid
{

	/// <summary>
	/// Manages the available skins
	/// </summary>
	public class Skins
	{
		/// <summary>
		/// List of the available skins
		/// </summary>
		public ArrayList skinnames = new ArrayList();
		/// <summary>
		/// List of the already loaded skins
		/// </summary>
		private Hashtable skins = new Hashtable();

        /// <summary>
        /// Default constructor for the Skins class
        /// </summary>
		public Skins()
		{
			// Skin folders are read once here; folders added later are not listed.
			foreach (string name in Directory.GetDirectories(Globals.SkinBasePath)) 
			{
				// Only the base path prefix is removed. The indexer adds the name back onto the
				// same base path, so the two must match.
				this.skinnames.Add(name.Remove(0,Globals.SkinBasePath.Length));
			}
		}

        /// <summary>
        /// Deletes all loaded skins from the memory
        /// </summary>
		public	void	UnloadSkins() 	
		{
			// Clears the cache only; the next lookup of a name loads the skin again.
			this.skins = new Hashtable();
		}

        /// <summary>
        /// Indexer (read-only), either loads the requested skin and returns it or returns the skin requested from
        /// the internal dictionary
        /// </summary>
		public Skin this[string name]
		{
			get
			{
				// A cached skin is returned without loading its textures again.
				if (this.skins.ContainsKey(name)) 
				{
					return (Skin) this.skins[name];
				} 
				else if (this.skinnames.Contains(name)) 
				{
					// load skin
					Skin loadedSkin = new Skin(Globals.SkinBasePath + name);
					// save it
					this.skins.Add(name, loadedSkin);
					// return it
					return loadedSkin;
				}
				// Names not found by the directory scan give null.
				return null;
			}
		}
	}
}
