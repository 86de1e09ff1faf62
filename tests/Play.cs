using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Starts the player as its Main does (no score server unless a test starts one) and drives it
// with the player's own commands.
public abstract class Play : IDisposable
{
	protected static readonly Color Yellow = new Color (1.0f, 0.99f, 0.01f);
	protected ScoreServer server;

	protected Play ()
	{
		File.Delete ("PlayerPrefs.txt");
		Player.Start ("http://127.0.0.1:1");
	}

	public void Dispose ()
	{
		if (server != null) server.Stop ();
	}

	protected string WithServer ()
	{
		TcpListener probe = new TcpListener (IPAddress.Loopback, 0);
		probe.Start ();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop ();
		server = ScoreServer.Start (port);
		Player.Start ("http://127.0.0.1:" + port);
		return "http://127.0.0.1:" + port;
	}

	protected static string Run (params string[] commands)
	{
		return string.Concat (commands.Select (Player.Run));
	}

	// Active or not.
	protected static GameObject Find (string name)
	{
		return Engine.Objects.First (go => go.name == name);
	}

	protected static T Get<T> (string name)
	{
		return Find (name).GetComponent<T> ();
	}

	protected static Text Label (string name)
	{
		return Get<Text> (name);
	}

	protected static object Field (object target, string name)
	{
		return target.GetType ().GetField (name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue (target);
	}

	// Past the splash, PLAY confirmed: the game scene with its wave banner up.
	protected static void ToGame ()
	{
		Run ("wait 8", "touch FireButton", "release", "wait 0.6");
	}

	// The banner is gone and the swarm marches; a sheltered ship takes no alien fire.
	protected static void ToPlay (bool shelter = true)
	{
		ToGame ();
		Run ("wait 2");
		Get<BoxCollider2D> ("SpaceShip").enabled = !shelter;
	}

	protected static List<Alien> Aliens ()
	{
		return Engine.Objects.Select (go => go.GetComponent<Alien> ()).Where (a => a != null).ToList ();
	}

	// The player's laser meets the target.
	protected static void Shoot (Component target)
	{
		GameObject laser = Get<SpaceShip> ("SpaceShip").Laser;
		laser.transform.position = target.transform.position;
		laser.SetActive (true);
		Engine.Step ();
	}

	// An alien laser just above the ship.
	protected static void HitShip ()
	{
		GameObject laser = Find ("AlienLaser1");
		laser.transform.position = Find ("SpaceShip").transform.position + new Vector3 (0, 0.5f, 0);
		laser.SetActive (true);
		Run ("wait 0.1");
	}

	// The swarm's lowest row reaches the game-over line.
	protected static void Invade ()
	{
		Find ("Swarm").transform.position = new Vector3 (0, -2.9f, 0);
		Engine.Step ();
	}

	protected static void GameOverMenu ()
	{
		Invade ();
		Run ("type Al", "enter", "wait 0.1");
	}

	protected static void AssertRows (params string[] rows)
	{
		Assert.Equal (rows, Engine.Objects.Select (go => go.GetComponent<Text> ()).Where (t => t != null && t.enabled && t.name.StartsWith ("Player")).Select (t => t.text));
	}
}
