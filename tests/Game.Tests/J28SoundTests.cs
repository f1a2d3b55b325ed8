/*
 * Drives the sound system through PlaySoundEvent and finds the temporary audio sources it creates
 * by clip name. It checks the stored volume and randomized pitch and volume. It also checks
 * one-shot cleanup, the split between death clips, spawn sounds that do not overlap, logging of
 * unknown ids, and that level_failed removes the music.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J28SoundTests : LevelTest {
	static AudioSource[] Playing(string id) {
		return Object.FindObjectsOfType<AudioSource>().Where(a => a.name == "TempAudio" && a.clip.name == id).ToArray();
	}

	[Fact]
	public void J28_SoundEventsPlayTheirClipsAndTheEndStopsTheMusic() {
		PlayerPrefs.SetFloat("_soundVolume", 0.5f);
		StartLevel(2);
		Assert.Equal(0.5f, Playing("level_start").Single().volume);
		EventAggregator.GetEvent<PlaySoundEvent>().Publish("dino_attack");
		AudioSource attack = Playing("dino_attack").Single();
		Assert.InRange(attack.pitch, 0.9f, 1.3f);
		Assert.InRange(attack.volume, 0.4f, 0.6f);
		Host.RunFor(1.1f);
		Assert.Empty(Playing("dino_attack"));

		for (int i = 0; i < 10; i++) EventAggregator.GetEvent<PlaySoundEvent>().Publish("dino_die");
		// Ten deaths give ten sources in total across both death clips, with at least one using
		// the second clip.
		Assert.Equal(10, Playing("dino_die").Length + Playing("dino_die2").Length);
		Assert.NotEmpty(Playing("dino_die2"));
		EventAggregator.GetEvent<PlaySoundEvent>().Publish("dino_spawn");
		EventAggregator.GetEvent<PlaySoundEvent>().Publish("dino_spawn");
		Assert.Single(Playing("dino_spawn"));
		EventAggregator.GetEvent<PlaySoundEvent>().Publish("no_such_sound");
		Assert.Contains(Host.Log, l => l.Contains("ID not found: no_such_sound"));
		Assert.Equal(1, Count("Music(Clone)"));
		EventAggregator.GetEvent<PlaySoundEvent>().Publish("level_failed");
		Host.Step();
		Assert.Equal(0, Count("Music(Clone)"));
	}
}
