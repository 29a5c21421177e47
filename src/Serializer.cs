/*
 * Reads and writes any class object as a single BinaryFormatter stream in a file.
 */
using System.Runtime.Serialization.Formatters.Binary;

public class Serializer
{
	public static T Load<T>(string filename) where T: class
	{
        using (System.IO.Stream stream = System.IO.File.OpenRead(filename))
        {
			BinaryFormatter formatter = new BinaryFormatter();
			// A stored object of another type comes back as null through as; a missing file throws
			// from OpenRead.
			return formatter.Deserialize(stream) as T;
		}
	}
	
	public static void Save<T>(string filename, T data) where T: class
	{
        using (System.IO.Stream stream = System.IO.File.Create(filename))
        {
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Serialize(stream, data);
		}
	}
}
