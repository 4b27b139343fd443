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

	/// <summary>A new game from the menu, then the map's first open, which makes Space.rs.</summary>
	public static Session NewGame()
	{
		Session s = new Session();
		s.Run("call MainMenu ClearDataYes");
		s.Open(1);
		return s;
	}

	/// <summary>A new game's planet, its save changed first when asked.</summary>
	public static Session OnPlanet(Action<PlanetXML> change = null)
	{
		Session s = NewGame();
		s.Land(change);
		return s;
	}

	/// <summary>Loads a scene as Loading would and runs its first frames.</summary>
	public void Open(int scene)
	{
		Engine.Load(scene);
		Run("frames 2");
	}

	/// <summary>Changes the planet's save when asked and opens the planet again.</summary>
	public void Land(Action<PlanetXML> change)
	{
		if (change != null) Change("Planet.rs", change);
		Open(2);
	}

	/// <summary>A finished robot module 0, its robot and drone ready and charged, at level 1.</summary>
	public static void RobotModule(PlanetXML p)
	{
		p.roboblocks = p.robots = p.drones = 1;
		p.rbbcomplete[0] = true;
		p.rbbpercent[0] = 100;
		p.rlvl[0] = p.dlvl[0] = 1;
		p.rstate[0] = p.dstate[0] = "ready";
		p.rcharge[0] = 12;
		p.dcharge[0] = 6;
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
