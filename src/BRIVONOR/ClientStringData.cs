/*
 * Loads localized strings from the "StringData" XML text resource into a dictionary when an
 * instance is constructed, then answers lookups by key. Each entry's key is its group element
 * name, an underscore and its id attribute, and its value is the "text" attribute of the "KR"
 * child, falling back to the English child. Lookups accept any object, and an enum value gets its
 * type name and an underscore in front so it matches a group name. A missing key returns the
 * composed key itself rather than null.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using BRIVONOR;

#region define
namespace BRIVONOR
{
	public class ClientStringData : StringManager<ClientStringData> 
	{
		public ClientStringData()
		{
			LoadData();
		}
		
		void LoadData()
		{
			TextAsset text = Resources.Load("StringData") as TextAsset;
			if( text == null )
			{
				Debug.LogError( "Can't find StringData" );
				return;
			}

			if( string.IsNullOrEmpty(text.text) )
			{
				return;
			}
			// The language is fixed here; an entry with neither a KR nor an English child is
			// skipped entirely.
			string currentLanguage = "KR";
			strings = new Dictionary<string, string>();
			XmlDocument document = new XmlDocument();
			document.LoadXml( text.text);
			
			XmlNode stringRoot = document.SelectSingleNode("StringData");
			
			foreach (XmlNode groupRoot in stringRoot.ChildNodes)
			{
				if( groupRoot.NodeType == XmlNodeType.Comment)
					continue;
				
				foreach( XmlNode langRoot in groupRoot.ChildNodes )
				{
					if( langRoot.NodeType == XmlNodeType.Comment )
						continue;
					
					string id		= langRoot.Attributes["id"].Value;
					XmlNode node	= langRoot.SelectSingleNode( currentLanguage );
					
					if( node == null )
					{
						node = langRoot.SelectSingleNode( LocalizeType.English.ToString() );
					}
					
					if( node == null )
					{
						continue;
					}
					
					
					
					// For example, group element <ItemKind> holding id="Sword" becomes key
					// "ItemKind_Sword", which GetString(ItemKind.Sword) builds the same way.
					string key = string.Concat( groupRoot.Name, "_",  id );
					// Dictionary.Add throws on a repeated group/id pair, and the literal two
					// characters backslash-n in the XML become real line breaks.
					strings.Add( key, node.Attributes["text"].Value.Replace( "\\n", "\n"));
				}
			}
		}

		public string GetString( object id )
		{
			string preName = string.Empty;
			if(id.GetType().IsEnum)
			{
				preName = id.GetType().Name+ "_";
			}
			string value;

			if( strings.TryGetValue( preName+ id.ToString(), out value ) )
			{
				return value;
			}
			// Returning the key makes an untranslated entry visible on screen instead of blank.
			return (preName+ id.ToString());
		}
		
		public string GetString( object id, params object[] parms )
		{
			string preName = string.Empty;
			if(id.GetType().IsEnum)
			{
				preName = id.GetType().Name+ "_";
			}
			string value;
			if( strings.TryGetValue( preName+ id.ToString(), out value ) )
			{
				// The stored text is used as a string.Format pattern, so {0}, {1} in the XML are
				// filled from parms in order.
				return string.Format( value, parms );
			}
			return (preName+ id.ToString());
		}

		public bool Contains( object id )
		{
			string preName = string.Empty;
			
			if(id.GetType().IsEnum)
			{
				preName = id.GetType().Name+ "_";
			}

			return strings.ContainsKey( preName.ToString()+ id.ToString() );
		}
	}
}

#endregion
