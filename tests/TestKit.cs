using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using SequinsPlayer;
using UnityEngine;

namespace Tests
{
	/// <summary>
	/// Starts the player on a scene with a fresh data folder and the shipped resources, and keeps what
	/// it prints.
	/// </summary>
	public class TestKit
	{
		public readonly StringWriter Output = new StringWriter();
		public readonly Player Player;
		public readonly string Data;

		public static string Root { get { return Path.GetDirectoryName(Here()); } }
		static string Here([CallerFilePath] string file = "") { return Path.GetDirectoryName(file); }

		public TestKit(string scene, string data = null)
		{
			Data = data ?? Path.Combine(Path.GetTempPath(), "sequins-test-" + Path.GetRandomFileName());
			Player = new Player(Output, Path.Combine(Root, "resources"), Data);
			Player.Load(scene);
		}

		/// <summary>Runs command lines and gives what they printed.</summary>
		public string Run(params string[] lines)
		{
			int start = Output.GetStringBuilder().Length;
			foreach (string line in lines) Player.Execute(line);
			return Output.ToString().Substring(start);
		}

		public static bool Active(string path)
		{
			return Host.FindPath(path).activeSelf;
		}

		/// <summary>How many handlers a script's static event holds.</summary>
		public static int Listeners(System.Type type, string name)
		{
			System.Delegate handlers = (System.Delegate)type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			return handlers == null ? 0 : handlers.GetInvocationList().Length;
		}

		public static T Find<T>(string path) where T : Component
		{
			return Host.FindPath(path).GetComponent<T>();
		}
	}
}
