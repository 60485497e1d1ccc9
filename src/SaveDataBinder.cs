using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

/// <summary>
/// Lets a BinaryFormatter make only the types one kind of the game's files holds: its root class
/// and the classes and lists of its fields. Any other type named in the file is refused with a
/// SerializationException, so such a file fails to read as a broken one does. Names are compared
/// without their assemblies, as the files name the lists' types after mscorlib.
/// </summary>
public class SaveDataBinder : SerializationBinder
{
	// Chunks/NAME.dat, as ReadChunks writes it.
	public static readonly SaveDataBinder ChunkFile = new SaveDataBinder(typeof(ChunkData), typeof(List<SpawnerBasic>), typeof(SpawnerBasic));

	// Characters/NAME.dat, as CharacterCreation writes it.
	public static readonly SaveDataBinder CharacterFile = new SaveDataBinder(typeof(SaveCharacterData), typeof(List<string>));

	private readonly Type[] allowedTypes;

	public SaveDataBinder(params Type[] allowedTypes)
	{
		this.allowedTypes = allowedTypes;
	}

	public override Type BindToType(string assemblyName, string typeName)
	{
		string name = SaveDataBinder.WithoutAssemblies(typeName);
		foreach (Type type in this.allowedTypes)
		{
			if (SaveDataBinder.WithoutAssemblies(type.FullName) == name)
			{
				return type;
			}
		}
		throw new SerializationException("Type not allowed in this file: " + typeName);
	}

	// "List`1[[SpawnerBasic, Assembly-CSharp, Version=...]]" becomes "List`1[[SpawnerBasic]]".
	private static string WithoutAssemblies(string typeName)
	{
		return Regex.Replace(typeName, ",[^\\[\\]]*\\]", "]");
	}
}
