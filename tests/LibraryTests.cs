// Library jobs 28-29: vertex shadows baked through staged jobs, and the two-list dictionary.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DranoRia.StagedComputationKit;
using DranoRia.VertexShadowCaster;
using UnityEngine;
using Xunit;
using static LobbyScene;

/// <summary>
/// Covers the vertex-shadow baker, the staged job agent that runs its rays a few per frame, and the
/// paired-list dictionary behind localised texts. Helpers place lights by pitch (Sun), put a mesh
/// of vertices along x on a ground object (Shaded) and read back the red channel of the baked
/// colours (Greys). Frames advance the agent, so its elementsPerFrame budget decides how many
/// frames a bake takes and when IsBusy clears. The dictionary facts check that keys and values stay
/// index-aligned in two lists.
/// </summary>
public class LibraryTests {
	public LibraryTests () { TestSetup.Fresh(); }

	/// <summary>
	/// Vertices lie on the x axis, so Verts(0, 5, 10) gives three vertices at x 0, 5 and 10.
	/// </summary>
	static Mesh Verts (params float[] xs) { return new Mesh { vertices = xs.Select(x => new Vector3(x, 0, 0)).ToArray() }; }

	/// <summary>
	/// Pitch tilts the light's forward from +z downward: 90 points it straight down, 45 halfway
	/// between +z and down.
	/// </summary>
	static void Sun (LightType type, float pitch) {
		var l = Go("light", null).AddComponent<VertexShadowLightSource>();
		l.light.type = type;
		l.transform.rotation = Quaternion.Euler(pitch, 0, 0);
	}

	/// <summary>
	/// A vertex in shadow of every counted light gets this grey of 100.
	/// </summary>
	static VertexShadowMeshController Shaded (Mesh mesh) {
		var c = Go("ground", null).AddComponent<VertexShadowMeshController>();
		c.GetComponent<MeshFilter>().mesh = mesh;
		c.shadowFloor = 100;
		return c;
	}

	static byte[] Greys (Mesh mesh) { return mesh.colors32.Select(c => c.r).ToArray(); }

	[Fact]
	public void Job28_VertexShadowsBakeGreysFromDirectionalLightsAndCastersAndRebakeWhenTheMeshChanges () {
		Sun(LightType.Point, 90);   // adds no rays, so it does not count below
		Sun(LightType.Directional, 90);   // from straight above
		Sun(LightType.Directional, 45);   // from above, behind (-z)
		foreach (var (x, z) in new[] { (0f, 0f), (5f, 0f), (5f, -3f) }) {
			var caster = Go("caster", null, x, 3, z);
			SiteScene.Box(caster);
			caster.AddComponent<VertexShadowCaster>();
		}
		// Traced for first: x 0 is under the middle caster only, so 1 hit and 177; x 5 is under
		// its caster and, along the 45-degree ray rising toward -z, reaches height 3 at z -3 under
		// the third, so 2 hits and 100; x 10 has none, 255.
		Mesh first = Verts(0, 5, 10), second = Verts(5, 10);
		var c = Shaded(first);
		// With 3 vertices and 2 directional lights there are 6 rays, so the bake spans two frames.
		StagedComputationAgent.Instance.elementsPerFrame = 4;
		Frames(1);   // 6 rays: 4 this frame
		Assert.True(c.IsBusy);
		Assert.Empty(first.colors32);
		Frames(1);
		Assert.False(c.IsBusy);
		Assert.Equal(new byte[] { 177, 100, 255 }, Greys(first));   // 100 + (2 - hits) * 155 / 2
		// Clearing the colours shows whether another bake happens.
		first.colors32 = new Color32[0];
		Frames(2);
		Assert.Empty(first.colors32);   // an unchanged mesh is not baked again
		c.GetComponent<MeshFilter>().mesh = second;
		Frames(2);
		Assert.Equal(new byte[] { 100, 255 }, Greys(second));
		Mesh third = Verts(0, 5, 10);
		c.GetComponent<MeshFilter>().mesh = third;
		Frames(1);
		c.enabled = false;   // while its job is pending
		Frames(2);
		// Re-enabled after being disabled mid-job, the bake still ends with the same greys as
		// first.
		c.enabled = true;
		Frames(2);
		Assert.False(c.IsBusy);
		Assert.Equal(new byte[] { 177, 100, 255 }, Greys(third));
		foreach (var l in UnityEngine.Object.FindObjectsOfType<VertexShadowLightSource>()) l.enabled = false;
		Mesh unlit = Verts(0);
		c.GetComponent<MeshFilter>().mesh = unlit;
		Frames(2);
		Assert.False(c.IsBusy);
		Assert.Equal(new byte[] { 255 }, Greys(unlit));   // no light: an empty job, nothing shadowed
	}

	[Fact]
	public void SpotLightsAreRefusedFromUpdateAndNoJobIsMade () {
		Sun(LightType.Spot, 90);
		var c = Shaded(Verts(0));
		// Update is private, so it is invoked by reflection and its exception arrives wrapped.
		MethodInfo update = typeof(VertexShadowMeshController).GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Instance);
		var e = Assert.Throws<TargetInvocationException>(() => update.Invoke(c, null));
		Assert.IsType<NotSupportedException>(e.InnerException);
		Assert.False(c.IsBusy);
	}

	[Fact]
	public void StagedComputationAgentAnnouncesEachJobOnceAndSkipsRemovedOnes () {
		var agent = StagedComputationAgent.Instance;
		var done = new List<Job>();
		agent.OnJobComplete += (s, e) => done.Add(e.job);
		var seen = new List<object>();
		// Each job hands its single element to seen.Add, so seen records which jobs ran.
		Job a = new Job(seen.Add, new object[] { 1 }), b = new Job(seen.Add, new object[] { 2 });
		agent.AddJob(a);
		agent.AddJob(b);
		// b is removed before any frame has run it.
		agent.RemoveJob(b);
		Frames(3);
		Assert.Equal(new object[] { 1 }, seen);
		Assert.Equal(new[] { a }, done);
	}

	[Fact]
	public void Job29_LocalisedTextsAreKeptInTwoPairedLists () {
		var t = ScriptableObject.CreateInstance<SoLocalizationText>();
		t.texts.Add("English", "Dig");
		t.texts["Deutsch"] = "Graben";
		// Setting through the indexer on a new key appends, so insertion order is kept in both
		// lists.
		Assert.Equal(new[] { "English", "Deutsch" }, t.texts.keys);
		Assert.Equal(new[] { "Dig", "Graben" }, t.texts.values);
		SoLocalization.PreferredLanguage = "Deutsch";
		Assert.Equal("Graben", t.Text);
		SoLocalization.PreferredLanguage = "Suomi";
		Assert.Equal("Dig", t.Text);   // the first one it has
	}

	[Fact]
	public void SerializableDictionaryRemovesFromBothListsAndRefusesMissingKeys () {
		var d = new LocalizationDictionary { { "a", "1" }, { "c", "3" } };
		Assert.True(d.Remove("a"));
		Assert.False(d.Remove("a"));
		// A pair is removed only when both key and value match.
		Assert.False(d.Remove(new KeyValuePair<string, string>("c", "4")));   // not its value
		Assert.Equal(new[] { "c" }, d.keys);
		Assert.Equal(new[] { "3" }, d.values);
		Assert.Throws<KeyNotFoundException>(() => d["a"]);
		Assert.False(d.TryGetValue("a", out string missing));
		Assert.Null(missing);
	}
}
