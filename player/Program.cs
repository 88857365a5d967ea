/*
 * Picks a data folder, either ~/.valranor or the value after --data, and starts the game, passing
 * any check scene named in the arguments. A background thread copies each input line into a
 * concurrent queue and adds quit at end of input. The main loop paces fixed 1/60 s ticks against a
 * stopwatch and takes at most one queued command per frame. Click, Swipe and Show act on the
 * host's live objects.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The start: does Unity's part. Builds the scenes, runs the frames in real time (60 a second) and
// takes one command a line from standard input: tap [x y], click NAME, swipe left|right, wait SECONDS,
// pause, resume, push JSON, show, quit. End of input quits too.
public static class Program
{
	const float FrameTime = 1f / 60f;

	/// <summary>
	/// The reader thread fills this queue and the frame loop drains it, so it must be safe for two
	/// threads.
	/// </summary>
	static readonly ConcurrentQueue<string> commands = new ConcurrentQueue<string>();

	public static void Main(string[] args)
	{
		string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".valranor");
		// --data counts only if a value follows it. A trailing --data is ignored and the default
		// folder is kept.
		int dataOption = Array.IndexOf(args, "--data");
		if (dataOption >= 0 && dataOption + 1 < args.Length)
		{
			data = args[dataOption + 1];
		}
		MainScene.Start(data, CheckScenes.For(args));

		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				commands.Enqueue(line);
			}
			// End of input queues quit, so the loop ends the same way as after a typed quit.
			commands.Enqueue("quit");
		});
		// Making it a background thread means a thread still blocked in ReadLine does not keep the
		// process alive after Main returns.
		reader.IsBackground = true;
		reader.Start();

		Stopwatch clock = Stopwatch.StartNew();
		double nextFrame = 0;
		float waitUntil = 0;
		while (true)
		{
			// nextFrame advances by a fixed step rather than from the clock, so slow frames are
			// caught up. After a 50 ms stall, the next three frames run without sleeping.
			while (clock.Elapsed.TotalSeconds < nextFrame)
			{
				Thread.Sleep(1);
			}
			nextFrame += FrameTime;
			Host.Tick(FrameTime);
			// During a wait, frames keep ticking but commands stay queued. For example, "wait 2"
			// given at Time.time 10 holds them until 12.
			if (Time.time < waitUntil || !commands.TryDequeue(out string command))
			{
				continue;
			}
			// The line is split into the command word and the rest: "tap 100 200" gives "tap" and
			// "100 200". A blank line gives no words and lands in the empty case.
			string[] words = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			string rest = words.Length > 1 ? words[1] : "";
			try
			{
				switch (words.Length == 0 ? "" : words[0])
				{
					case "":
						break;
					case "tap":
						string[] xy = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
						// Exactly two numbers tap at that point, and any other count taps the
						// middle of the screen. The invariant culture makes "1.5" parse whatever
						// the locale.
						Host.Click(xy.Length == 2
							? new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture))
							: new Vector2(Screen.width / 2f, Screen.height / 2f));
						break;
					case "click":
						Click(rest);
						break;
					case "swipe":
						// Only "left" gives -1; any other word swipes with 1.
						Swipe(rest == "left" ? -1 : 1);
						break;
					case "wait":
						waitUntil = Time.time + float.Parse(rest, CultureInfo.InvariantCulture);
						break;
					case "pause":
					case "resume":
						Host.SendApplicationPause(words[0] == "pause");
						break;
					case "push":
						Pushwoosh.ReceivePush(rest);
						break;
					case "show":
						Show();
						break;
					case "quit":
						Host.SendApplicationQuit();
						return;
					default:
						Console.WriteLine("unknown command: " + command);
						break;
				}
			}
			catch (Exception e)
			{
				// A bad number or a failing handler prints its exception, and the loop goes on
				// with the next frame.
				Console.WriteLine(e);
			}
		}
	}

	public static void Click(string name)
	{
		// This picks the first active object with that name and an enabled, interactable Button.
		// Objects with the name but no usable Button are passed over.
		Button button = Host.Objects.Where(go => go.name == name && go.activeInHierarchy)
			.Select(go => go.GetComponent<Button>()).FirstOrDefault(b => b != null && b.isActiveAndEnabled && b.interactable);
		if (button == null)
		{
			Console.WriteLine("no active button " + name);
			return;
		}
		button.OnPointerClick(new PointerEventData());
	}

	// drags the horizontal pager's content a fast 200 units to the left (next screen) or right (previous)
	public static void Swipe(int direction)
	{
		// The first active, enabled ScrollRect is treated as the pager. The drag handlers are
		// gathered before anything moves.
		ScrollRect pager = Host.Objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<ScrollRect>())
			.FirstOrDefault(s => s != null && s.isActiveAndEnabled);
		if (pager == null)
		{
			Console.WriteLine("nothing to swipe");
			return;
		}
		MonoBehaviour[] handlers = Host.Objects.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<MonoBehaviour>())
			.Where(h => h is IBeginDragHandler || h is IEndDragHandler).ToArray();
		PointerEventData eventData = new PointerEventData();
		foreach (IBeginDragHandler h in handlers.OfType<IBeginDragHandler>())
		{
			h.OnBeginDrag(eventData);
		}
		// Five steps of 40 units move the content 200 units, with a frame ticked after each step.
		// The content moves only when the pager scrolls horizontally, but the drag events are sent
		// either way.
		for (int i = 0; i < 5; i++)
		{
			if (pager.horizontal)
			{
				pager.content.localPosition += new Vector3(direction * 40, 0, 0);
			}
			Host.Tick(FrameTime);
		}
		foreach (IEndDragHandler h in handlers.OfType<IEndDragHandler>())
		{
			h.OnEndDrag(eventData);
		}
	}

	public static void Show()
	{
		Console.WriteLine("scene " + Host.CurrentScene);
		if (Host.CurrentScene == 1)
		{
			Console.WriteLine(MainScene.Describe());
		}
		GameObject[] live = Host.Objects.Where(go => go.activeInHierarchy).ToArray();
		foreach (Text text in live.SelectMany(go => go.GetComponents<Text>()).Where(t => t.enabled))
		{
			// Newlines are shown as \n so each text stays on one output line. Only exact green or
			// red colors get a tag.
			Console.WriteLine("text " + text.name + ": " + text.text.Replace("\n", "\\n")
				+ (text.color == Color.green ? " [green]" : text.color == Color.red ? " [red]" : ""));
		}
		foreach (Button button in live.SelectMany(go => go.GetComponents<Button>()).Where(b => b.enabled && b.interactable))
		{
			Console.WriteLine("button " + button.name);
		}
		foreach (Collider2D collider in live.SelectMany(go => go.GetComponents<Collider2D>()).Where(c => c.enabled))
		{
			Vector3 p = collider.transform.position;
			// Positions are printed with at most two decimals, for example "collider Note at 1.5
			// -3".
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "collider {0} at {1:0.##} {2:0.##}", collider.name, p.x, p.y));
		}
	}
}
