/*
 * Root object written to and read from an XML file with XmlSerializer, holding the user record and
 * the lists of level and truck unlock states. Save creates or overwrites the file at path; Load
 * opens an existing file and returns the deserialized object.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRoot("UserProgressData")]
public class UserProgressXMLSerializer {

	public UserVO UserData = new UserVO();

	public List<UnlockedLevelVO> UnlockedLevels = new List<UnlockedLevelVO>();

	public List<UnlockedTruckVO> UnlockedTrucks = new List<UnlockedTruckVO>();

	public void Save(string path){
		var serializer = new XmlSerializer(typeof(UserProgressXMLSerializer));
		using(var stream = new FileStream(path, FileMode.Create)) {
			serializer.Serialize(stream, this);
		}
	}

	public static UserProgressXMLSerializer Load(string path){
		var serializer = new XmlSerializer(typeof(UserProgressXMLSerializer));
		// FileMode.Open throws if the file does not exist, so callers need to check for the file
		// or catch the exception.
		using(var stream = new FileStream(path, FileMode.Open)) {
			return serializer.Deserialize(stream) as UserProgressXMLSerializer;
		}
	}

}
