using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A host run on a fresh data folder, driven by the commands a user types.</summary>
public class Session : IDisposable
{
	public readonly string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter output = new StringWriter();

	public Session(int seed = 1)
	{
		UnityEngine.Random.InitState(seed);
		Host.Start(folder, output);
	}

	/// <summary>Runs the commands, one a line, and gives what they printed.</summary>
	public string Run(string commands)
	{
		int mark = output.GetStringBuilder().Length;
		foreach (string line in commands.Split('\n')) Host.Run(line);
		return output.ToString().Substring(mark);
	}

	public bool Exists(string file) { return File.Exists(Path.Combine(folder, file)); }

	/// <summary>Reads a save (Planet.rs as PlanetXML, Space.rs as SpaceXML) in the game's save format.</summary>
	public T Read<T>(string file)
	{
		using (FileStream fs = File.OpenRead(Path.Combine(folder, file)))
		using (CryptoStream cs = new CryptoStream(fs, Des().CreateDecryptor(), CryptoStreamMode.Read))
			return (T)new XmlSerializer(typeof(T)).Deserialize(cs);
	}

	/// <summary>Writes a save the way the game does.</summary>
	public void Write<T>(string file, T save)
	{
		using (FileStream fs = File.Create(Path.Combine(folder, file)))
		using (CryptoStream cs = new CryptoStream(fs, Des().CreateEncryptor(), CryptoStreamMode.Write))
			new XmlSerializer(typeof(T)).Serialize(cs, save);
	}

	/// <summary>Reads a save, changes it and writes it back.</summary>
	public void Change<T>(string file, Action<T> change)
	{
		T save = Read<T>(file);
		change(save);
		Write(file, save);
	}

	static DES Des()
	{
		DES des = DES.Create();
		des.Key = des.IV = Encoding.ASCII.GetBytes("CHANGEME");
		return des;
	}

	public void Dispose()
	{
		Engine.output = Console.Out;
		if (Directory.Exists(folder)) Directory.Delete(folder, true);
	}
}
