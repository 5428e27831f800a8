/*
 * Drives the scene host through its text commands and checks the reports it returns, the state of
 * objects found by name, and one zip lookup. Every scene test calls Scene.Start first, because the
 * engine's objects and input are static and would otherwise hold the previous test's scene. Run
 * keeps only the last command's report, so each check reads the frame after the final command.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using OBDAVIA;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of shared/jobs.md, on the scene and with the commands of examples/Scene.
public class JobTests
{
	/// <summary>
	/// Earlier reports are dropped, so only the last command's page, GUI and sounds are returned.
	/// </summary>
	private static string Run (params string[] commands)
	{
		string output = "";
		foreach (string command in commands)
			output = Scene.Run(command);
		return output;
	}

	private static void Shows (string page, params string[] commands)
	{
		Assert.Contains("page: " + page + "\n", Run(commands));
	}

	/// <summary>
	/// Takes the first object of that name in creation order, active or not; First throws if there
	/// is none.
	/// </summary>
	private static GameObject Find (string name)
	{
		return Engine.objects.First(o => o.name == name);
	}

	[Fact]
	public void MenuOpensTheFirstPageOfAChapter ()
	{
		Scene.Start();
		string menu = Run("press menu");
		Assert.Contains("window 2", menu);
		Assert.Contains("button menu_contacts", menu);
		// In a report line a space and "(" follow the key, so "button menu (" cannot match
		// menu_contacts or any other menu_ key. Here the menu button is not drawn while window 2
		// is open.
		Assert.DoesNotContain("button menu (", menu);
		string chosen = Run("press menu_storyboard");
		Assert.Contains("page: Storyboard/Storyboard1\nbutton menu (", chosen);
		Assert.Contains("sound click volume 1", chosen);
		// Opening the menu and closing it again leaves the chosen page shown.
		Assert.Contains("page: Storyboard/Storyboard1\nbutton menu (", Run("press menu", "press close"));
	}

	[Fact]
	public void ArrowKeysTurnPagesInsideTheChapter ()
	{
		Scene.Start();
		Shows("Homepage/Home", "key right 1");
		Shows("Presentation/Presentation1", "tap Play", "key left 1");
		// 1.1 s is 55 frames of the right key, which end on the last page; the 0.02 s after it is
		// a single frame of left, which moves one page back.
		Shows("Presentation/Presentation3", "wait 0.5", "key right 1.1");
		Shows("Presentation/Presentation2", "wait 0.5", "key left 0.02");
	}

	[Fact]
	public void SwipesTurnPagesInsideTheChapter ()
	{
		Scene.Start();
		Shows("Presentation/Presentation1", "tap Play", "swipe -150", "swipe 300");
		// From the first page, three leftward swipes of 300 pixels stop at the last page, and a
		// rightward swipe goes back one.
		Shows("Presentation/Presentation3", "swipe -300", "swipe -300", "swipe -300");
		Shows("Presentation/Presentation2", "swipe 300");
	}

	[Theory]
	[InlineData("LinuxPlayer")]
	[InlineData("Android")]
	public void SceneButtonsTurnPagesUnlessTheVideoIsFullScreen (string platform)
	{
		Scene.Start("1280x720", platform);
		Shows("Presentation/Presentation1", "tap Play");
		Shows("Presentation/Presentation2", "tap page_next");
		Shows("Presentation/Presentation1", "tap page_prev");
		// tap page_next takes the only page_next that is active, the one on the shown page. After
		// fullscreen is pressed, the same tap leaves Pilot1 in place. On Android each tap also
		// arrives as a touch.
		Shows("Pilot/Pilot1", "press menu", "press menu_pilot", "press fullscreen", "tap page_next");
	}

	[Fact]
	public void SettingsTurnMusicAndEffectsOffAndOn ()
	{
		Scene.Start();
		Assert.Contains("window 1 (", Run("press settings"));
		Assert.Contains("label music_title_off", Run("press music_on"));
		Assert.Equal(0f, Find("solo").GetComponent<AudioSource>().volume);
		Assert.Contains("label music_title_on", Run("press music_off"));
		Assert.Equal(1f, Find("background").GetComponent<AudioSource>().volume);
		Assert.Contains("button sfx_off", Run("press sfx_on"));
		string away = Run("press close", "press menu", "press menu_presentation");
		Assert.Contains("sound click volume 0", away);
		Assert.DoesNotContain("window 1", away);
		Assert.DoesNotContain("button settings", away);
	}

	[Fact]
	public void MusicAndEffectsPlay ()
	{
		// Both music clips appear in Start's own report because they start in its first frame.
		Assert.Contains("sound background volume 1\nsound solo volume 1", Scene.Start());
		Assert.Contains("sound click2 volume 1", Run("send SoundManager PlayClick2"));
		Assert.Contains("sound sfx_up volume 1", Run("send SoundManager PlaySFXUp"));
		// send converts "1.5" to the type of SetMusicPitch's parameter.
		Run("send SoundManager SetMusicPitch 1.5");
		Assert.Equal(1.5f, Find("background").GetComponent<AudioSource>().pitch);
		Assert.Equal(1.5f, Find("solo").GetComponent<AudioSource>().pitch);
	}

	[Fact]
	public void VideoPagesChooseTheMovieAndShowThePlayerBar ()
	{
		Scene.Start();
		Transform video = Find("Video").transform;
		MobileMovieTexture movie = video.GetComponent<MobileMovieTexture>();
		Assert.Equal("Video/empty.ogv", movie.Path);
		Assert.Contains("window 5 (", Run("press menu", "press menu_trailer"));
		// These checks expect the player at z −5 while a video page is shown, and at z 5 once the
		// pages are left.
		Assert.Equal(-5f, video.position.z);
		Assert.Equal("Video/trailer.ogv", movie.Path);
		Assert.False(movie.isPlaying);
		Run("press menu", "press menu_pilot", "tap page_next");
		Assert.Equal("Video/pilot2.ogv", movie.Path);
		Assert.DoesNotContain("window 5", Run("press play", "press menu", "press menu_contacts"));
		Assert.Equal(5f, video.position.z);
		Assert.False(movie.isPlaying);
	}

	[Fact]
	public void PlayerBarPlaysStopsAndFillsTheScreen ()
	{
		Scene.Start();
		Transform video = Find("Video").transform;
		MobileMovieTexture movie = video.GetComponent<MobileMovieTexture>();
		Run("press menu", "press menu_trailer", "press play");
		Assert.True(movie.isPlaying);
		Run("press stop");
		Assert.False(movie.isPlaying);
		Assert.DoesNotContain("button menu (", Run("press fullscreen"));
		// 1.778 is 1280 / 720 to three places, the camera's aspect at this screen size.
		Assert.Equal(1.778f, video.localScale.x, 3);
		Assert.Equal(1f, video.localScale.z);
		Assert.Equal(619.2f, GUI.drawn.First(d => d.Key == "window 5").Value.y);
		Assert.Contains("button menu (", Run("press fullscreen"));
		Assert.Equal(new Vector3(2f, 1f, 1f), video.localScale);
		Assert.Equal(496.6f, GUI.drawn.First(d => d.Key == "window 5").Value.y, 1);
	}

	[Fact]
	public void CloudsDriftRightAndGoAfter55Seconds ()
	{
		Scene.Start();
		GameObject cloud = Engine.objects.Single(o => o.name == "Cloud1(Clone)" || o.name == "Cloud2(Clone)");
		Vector3 start = cloud.transform.position;
		Assert.Equal(new Vector3(-12f, (float)Math.Round(start.y), 3f), start);
		Assert.InRange(start.y, 1f, 4f);
		Run("wait 7.9");
		// 7.9 s is 395 frames, and x going from −12 to −4.1 is 7.9 units, so the cloud moves one
		// unit a second.
		Assert.Equal(-4.1f, cloud.transform.position.x, 3);
		Assert.Single(Engine.objects, o => o.name.EndsWith("(Clone)"));
		Run("wait 5.2");
		Assert.Equal(2, Engine.objects.Count(o => o.name.EndsWith("(Clone)")));
		// With the 0.02 s of Start's frame, the waits add up to 54.92 s here and 55.12 s after the
		// next wait, on either side of 55 s. Object's bool conversion turns false once the cloud
		// is removed.
		Run("wait 41.8");
		Assert.True(cloud);
		Run("wait 0.2");
		Assert.False(cloud);
	}

	[Fact]
	public void DragonFliesLeftThenSinksAndGoesBackWhenHidden ()
	{
		Scene.Start();
		Transform dragon = Find("Dragon").transform;
		Assert.Equal("isFly", dragon.GetComponent<Animator>().trigger);
		Run("wait 0.5");
		Vector3 flying = dragon.position;
		Run("wait 1");
		// 1 s is 50 frames, over which the dragon moves 5 units left.
		Assert.Equal(flying.x - 5f, dragon.position.x, 3);
		Assert.Equal(-3f, dragon.position.y);
		Run("wait 1.5");
		Vector3 sinking = dragon.position;
		Assert.True(sinking.x < -4.2f);
		Run("wait 1");
		Assert.Equal(sinking.x, dragon.position.x);
		Assert.Equal(sinking.y - 1.4f, dragon.position.y, 3);
		Run("tap Play");
		// Tapping Play puts the dragon back at the position Build gave it.
		Assert.Equal(new Vector3(6f, -3f, -1.5f), dragon.position);
		Run("press menu");
		Run("press menu_homepage");
		Run("wait 1");
		Assert.Equal(1f, dragon.position.x, 3);
		Assert.Equal(-3f, dragon.position.y);
	}

	[Theory]
	[InlineData("1280x720", 3f, 1f)]
	[InlineData("1024x768", 5.8f, 0.75f)]
	[InlineData("1440x900", 3.8f, 0.95f)]
	[InlineData("1500x1000", 4.8f, 0.85f)]
	public void TitleFitsTheScreen (string size, float y, float scale)
	{
		Scene.Start(size);
		Transform title = Find("Title").transform;
		Assert.Equal(y, title.position.y, 4);
		Assert.Equal(new Vector3(scale, scale, 1f), title.localScale);
	}

	[Fact]
	public void SynopsisTextBreaksItsLine ()
	{
		Scene.Start();
		Run("press menu", "press menu_synopsis");
		Assert.Equal("Long ago,\na dragon lived in the clouds.", Find("SynopsisText").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void ZipEntriesAreFoundInPlace ()
	{
		string path = Path.ChangeExtension(Path.GetTempFileName(), ".zip");
		// (byte)i wraps, so the 300 bytes run 0 to 255 and then 0 to 43.
		byte[] movie = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray();
		using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
		{
			// The entry is stored uncompressed, so its bytes sit in the file as written and offset
			// and length must cut out exactly these 300. The compressed entry's length is checked
			// against the archive's own CompressedLength, and a name not in the archive gives
			// false.
			using (Stream stream = zip.CreateEntry("Video/trailer.ogv", CompressionLevel.NoCompression).Open())
				stream.Write(movie, 0, movie.Length);
			using (Stream stream = zip.CreateEntry("Text/synopsis.txt").Open())
				stream.Write(new byte[5000], 0, 5000);
		}
		long offset, length;
		Assert.True(AssetStream.GetZipFileOffsetLength(path, "Video/trailer.ogv", out offset, out length));
		Assert.Equal(movie, File.ReadAllBytes(path).Skip((int)offset).Take((int)length));
		Assert.True(AssetStream.GetZipFileOffsetLength(path, "Text/synopsis.txt", out offset, out length));
		using (ZipArchive zip = ZipFile.OpenRead(path))
			Assert.Equal(zip.GetEntry("Text/synopsis.txt").CompressedLength, length);
		Assert.False(AssetStream.GetZipFileOffsetLength(path, "Video/pilot1.ogv", out offset, out length));
	}
}
