/*
 * Lists every license entity type in this namespace. The dictionary keys each type by its class
 * name, for example "MailPlugin", which lets a caller pick an entity from a string.
 */
using System;
using System.Collections.Generic;

namespace ac.Licensing
{
  public static class EntityTypes 
  {
    /// <summary>
    /// The getter builds a new dictionary with new instances on every access, so changes to one
    /// returned entity are not seen by the next caller.
    /// </summary>
    public static Dictionary<String,QLicense.LicenseEntity> LicenseEntities { get { return new Dictionary<string, QLicense.LicenseEntity>()
	{ { typeof(aControl).Name, new aControl() },
	  { typeof(aDesign).Name, new aDesign() },
	  { typeof(GenericPlugin).Name, new GenericPlugin() },
	  { typeof(MailPlugin).Name, new MailPlugin() },
	  { typeof(SerializationPlugin).Name, new SerializationPlugin() },
	  { typeof(ConsolePlugin).Name, new ConsolePlugin() },
	  { typeof(FormatPlugin).Name, new FormatPlugin() },
	  { typeof(CloudPlugin).Name, new CloudPlugin() },
	};
    }}
    
	/// <summary>
	/// Holds the same eight types as the dictionary, but in a different order.
	/// </summary>
	public static List<Type> types = new List<Type>() 
	{ 
	  typeof(aControl), 
			typeof(aDesign), 
			typeof(MailPlugin), 
			typeof(SerializationPlugin), 
			typeof(ConsolePlugin), 
			typeof(FormatPlugin), 
			typeof(GenericPlugin), 
			typeof(CloudPlugin), 
		};
      }
}
