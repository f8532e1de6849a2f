using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using com.ixridex;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds the scene through the Player, sends the app's messages and touches to Main, and
/// reads the scene and what the host app got. The engine stand-in is static, so the tests share one
/// class and run one at a time.
/// </summary>
public class MoveWashMashine1Tests : IDisposable {
	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets its own folder and its own
	/// bundle files.
	/// </summary>
	readonly string dataDir = Directory.CreateTempSubdirectory().FullName;
	readonly GameObject main;

	/// <summary>
	/// NewScene clears the scene and replaces the host activity, so neither models nor recorded
	/// calls from an earlier test carry over; the bundles are written only after Start has run.
	/// </summary>
	public MoveWashMashine1Tests(){
		main = Program.NewScene(dataDir);
		Send("Start");
		Bundle("Washer", "");
		Bundle("Fridge", "door\nbody");
	}

	public void Dispose(){
		Directory.Delete(dataDir, true);
	}

	void Send(string line){
		Program.Step(main, line);
	}

	List<string> Calls { get { return Editview.ev.calls; } }
	MoveWashMashine1 Script { get { return main.GetComponent<MoveWashMashine1>(); } }
	Texture Background { get { return Script.plane.renderer.material.mainTexture; } }

	/// <summary>
	/// The order is the scene list's, which is the order the copies were created; after a
	/// replacement or an unload it can differ from the script's slot order.
	/// </summary>
	static List<Transform> Models(){
		return GameObject.scene.FindAll(o => o.name.EndsWith("(Clone)")).ConvertAll(o => o.transform);
	}

	/// <summary>
	/// Only the size matters to the tests; the pixels are the blank buffer of a new Texture2D.
	/// </summary>
	static byte[] Png(int width, int height){
		return new Texture2D(width, height).EncodeToPNG();
	}

	/// <summary>A bundle NAME.assetBundle with the model NAME made of the given parts, and the texture red.</summary>
	void Bundle(string name, string parts){
		using(ZipArchive zip = ZipFile.Open(Path.Combine(dataDir, name + ".assetBundle"), ZipArchiveMode.Create)){
			using(StreamWriter model = new StreamWriter(zip.CreateEntry(name).Open())){
				model.Write(parts);
			}
			using(Stream texture = zip.CreateEntry("red.png").Open()){
				texture.Write(Png(4, 4));
			}
		}
	}

	string Pixel(Transform model){
		Vector3 pixel = Script.mainCamera.WorldToScreenPoint(model.position);
		return (int)pixel.x + "," + (int)pixel.y;
	}

	[Fact]
	public void StartSizesThePlaneToTheScreenAndOpensTheBridge(){
		// 640f / 960f is the camera aspect that follows from the screen size NewScene sets.
		Assert.Equal(640f / 960f * 35.29209f, Script.plane.localScale.x, 4);
		Send("openCamera");
		Assert.Equal(new[] { "openCamera()" }, Calls);
	}

	[Fact]
	public void PhotoAngleTiltsTheCameraWithin80AndMinus30(){
		Send("setPhotoAngle 45");
		Assert.Equal(45, Script.mainCamera.transform.rotation.eulerAngles.x, 3);
		Send("setPhotoAngle 95");
		Assert.Equal(80, Script.mainCamera.transform.rotation.eulerAngles.x, 3);
		Send("setPhotoAngle -40");
		// -40 is held at -30, and Euler angles wrap into 0..360, so -30 reads back as 330.
		Assert.Equal(330, Script.mainCamera.transform.rotation.eulerAngles.x, 3);
	}

	[Fact]
	public void ChangeBgShowsTheTextureInWhiteAndDarkBgTheDarkOne(){
		Script.plane.renderer.material.color = Color.yellow;
		Send("changeBg 1");
		Assert.Equal("bg1", Background.name);
		// Yellow's blue channel is 0.016 and white's is 1, so this proves changeBg reset the
		// colour to white.
		Assert.Equal(1, Script.plane.renderer.material.color.b);
		Assert.Equal(new[] { "nextScreenCallBack()" }, Calls);
		Send("changeDarkBg 2");
		Assert.Equal("dark2", Background.name);
	}

	[Fact]
	public void BackgroundTakesAFileAUrlOrTheCameraPhoto(){
		File.WriteAllBytes(Path.Combine(dataDir, "photo.png"), Png(30, 20));
		// The bytes are PNG despite the .jpg name; LoadImage goes by the content, so the width of
		// 12 still comes through.
		File.WriteAllBytes(Path.Combine(dataDir, "camera.jpg"), Png(12, 10));
		Send("changeBgUseImageFileOnIOS photo.png");
		Assert.Equal(30, Background.width);
		Send("changeBgUseImageBytes 0");
		Assert.Equal(12, Background.width);
		Send("changeBgUseWebImageUrl file://" + dataDir + "/photo.png");
		Assert.Equal(20, Background.height);
	}

	[Fact]
	public void LoadFillsTheFirstFreeSlotReusingTheBundleUntilAllAreFull(){
		Send("loadAssetBundleUseFileName Washer");
		Assert.Equal(15, Models()[0].localScale.x);
		Assert.NotNull(Models()[0].collider);
		Assert.Equal(new[] { "didLoadedAssetBundleWithFileName(Washer)" }, Calls);
		// With the file gone, later loads can only succeed by reusing the loaded bundle. Four
		// slots are still free, so of the five loads only the first four add a model and report a
		// call, giving 5 models and 5 calls.
		File.Delete(Path.Combine(dataDir, "Washer.assetBundle"));
		for(int i = 0; i < 5; i++){
			Send("loadAssetBundleUseFileName Washer");
		}
		Assert.Equal(5, Models().Count);
		Assert.Equal(5, Calls.Count);
	}

	[Fact]
	public void PresetsPlaceTheNextLoadOnlyAndAReplacementKeepsItsPlace(){
		Send("setCustomized2DCoordinateX 200");
		Send("setCustomized2DCoordinateY 500");
		Send("setCustomizedModuleAngle 30");
		Send("setCustomized3DAngleRotationAroundX 10");
		Send("loadAssetBundleUseFileName Washer");
		Send("loadAssetBundleUseFileName Washer");
		Transform first = Models()[0], second = Models()[1];
		Assert.Equal(new Vector3(10, 30, 0), first.rotation.eulerAngles);
		Assert.Equal(200, Script.mainCamera.WorldToScreenPoint(first.position).x, 0);
		Assert.Equal(500, Script.mainCamera.WorldToScreenPoint(first.position).y, 0);
		// The second load gets zero rotation and lands at pixel y 100, so the presets applied to
		// the first load only.
		Assert.Equal(new Vector3(0, 0, 0), second.rotation.eulerAngles);
		Assert.Equal(100, Script.mainCamera.WorldToScreenPoint(second.position).y, 0);
		first.localScale = new Vector3(20, 20, 20);
		Send("setNeedToBeInsteadedObjIndex 0");
		Send("loadAssetBundleUseFileName Fridge");
		// first is destroyed but can still be read. Fridge comes second because the surviving
		// Washer is older in the scene list. It takes first's position, scale and yaw, but not its
		// X tilt of 10.
		Transform fridge = Models()[1];
		Assert.Equal(new[] { "Washer(Clone)", "Fridge(Clone)" }, Models().ConvertAll(m => m.name));
		Assert.Equal(first.position, fridge.position);
		Assert.Equal(20, fridge.localScale.x);
		Assert.Equal(new Vector3(0, 30, 0), fridge.rotation.eulerAngles);
	}

	[Fact]
	public void UnloadByNameRemovesTheBundlesModelsAndByIndexThatOneOnly(){
		Send("loadAssetBundleUseFileName Washer");
		Send("loadAssetBundleUseFileName Washer");
		Send("loadAssetBundleUseFileName Fridge");
		// Index 0 removes only the first Washer copy; the later unload by name removes the other
		// one, and a fresh load is appended after Fridge.
		Send("unloadAssetBundleUseArrayIndex 0");
		Assert.Equal(new[] { "Washer(Clone)", "Fridge(Clone)" }, Models().ConvertAll(m => m.name));
		Send("unloadAssetBundleUseFileName Washer");
		Assert.Equal(new[] { "Fridge(Clone)" }, Models().ConvertAll(m => m.name));
		Send("loadAssetBundleUseFileName Washer");
		Assert.Equal(new[] { "Fridge(Clone)", "Washer(Clone)" }, Models().ConvertAll(m => m.name));
	}

	[Fact]
	public void SelectedModelReportsItsIndexAndPixelOrMinusOne(){
		Send("GiveMeSelectedCoordinateInScreen");
		// Before any model exists, no model is selected, and the reply is -1,-1.
		Assert.Equal("giveMeSelectedCoordinateInScreenCallback(-1,-1)", Calls[0]);
		Send("loadAssetBundleUseFileName Washer");
		Send("setCustomized2DCoordinateX 200");
		Send("loadAssetBundleUseFileName Washer");
		Send("setSelectedObjUseArrayIndex 1");
		Send("giveMeSelectedModuleIndexInArray");
		Send("GiveMeSelectedCoordinateInScreen");
		// Calls run [0] the -1,-1 reply, [1] and [2] the two load callbacks, [3] the index reply
		// and [4] the coordinate reply.
		Assert.Equal("giveMeCurrentSelectedModuleIndexInArray(1)", Calls[3]);
		Assert.Equal("giveMeSelectedCoordinateInScreenCallback(" + Pixel(Models()[1]) + ")", Calls[4]);
		// The X preset of 200 moved the second copy, so a mismatch here shows the reply came from
		// the selected model.
		Assert.NotEqual(Pixel(Models()[0]), Pixel(Models()[1]));
	}

	[Fact]
	public void AllCoordinatesGiveOnePairPerSlot(){
		Send("loadAssetBundleUseFileName Washer");
		Send("GiveMeAllCoordinateInScreen");
		// Calls[0] is the load callback. maxModuleCount is 5, so there are five pairs, and the
		// four empty slots report 0,0.
		Assert.Equal("giveMeAllCoordinateInScreenCallback(" + Pixel(Models()[0]) + " 0,0 0,0 0,0 0,0)", Calls[1]);
	}

	[Fact]
	public void TextureGoesOnTheFirstPartWithAColliderOfTheSelectedModel(){
		Send("loadAssetBundleUseFileName Fridge");
		Send("setSelectedObjUseArrayIndex 0");
		Send("changeTextureOfSectedObjUseTextureName blue");
		// The parts are the model's own renderer, then door, then body, in line order. Blue is not
		// in the bundle, so nothing changes; red goes on door, the first part with a collider.
		Renderer[] parts = Models()[0].GetComponentsInChildren<Renderer>();
		Assert.Null(parts[1].material.mainTexture);
		Send("changeTextureOfSectedObjUseTextureName red");
		Assert.Equal(new[] { null, "red", null }, Array.ConvertAll(parts, p => p.material.mainTexture?.name));
	}

	[Fact]
	public void TouchesDragGrowAndTurnTheModel(){
		Send("loadAssetBundleUseFileName Washer");
		Transform model = Models()[0];
		float x = model.position.x;
		Send("touch Began 320 100");
		Send("touch Moved 400 100");
		Send("touch Ended 400 100");
		Assert.True(model.position.x > x + 1);
		Send("touch Began 320 200 Began 320 400");
		Send("touch Moved 320 200 Moved 320 400");
		Send("touch Moved 320 100 Moved 320 500");
		// The Began frame and the still Moved frame fix the start. The fingers then go from 200 to
		// 400 pixels apart, and the scale grows from 15 by 0.01 * 200 / 3.
		Assert.Equal(15 + 0.01f * 200 / 3, model.localScale.x, 3);
		Send("touch Ended 320 100 Ended 320 500");
		Send("touch Began 320 200 Began 320 400");
		Send("touch Moved 320 200 Moved 320 400");
		// Each finger stays 100 pixels from the midpoint (320, 300), and the line between them
		// turns by 30 degrees.
		Send("touch Moved 370 213.3975 Moved 270 386.6025");
		Assert.Equal(270, model.rotation.eulerAngles.y, 1);
	}

	[Fact]
	public void ScreenshotWritesAPngOfTheScreen(){
		Send("screenshot shot.png");
		Texture2D shot = new Texture2D(2, 2);
		Assert.True(shot.LoadImage(File.ReadAllBytes(Path.Combine(dataDir, "shot.png"))));
		Assert.Equal(new[] { 640, 960 }, new[] { shot.width, shot.height });
		Assert.Equal(new[] { "screenshotTooken()" }, Calls);
	}

	[Fact]
	public void DebugDrawsTheRayOfTheTouch(){
		// Console output is captured to count the printed rays and restored before the asserts.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Send("debug");
		Send("touch Began 100 200");
		Send("debug");
		Console.SetOut(console);
		Ray ray = Script.mainCamera.ScreenPointToRay(new Vector2(100, 200));
		Assert.Equal(1, output.ToString().Split("ray from").Length - 1);
		Assert.Contains("ray from " + ray.origin + " along " + ray.direction * 1000, output.ToString());
	}
}
