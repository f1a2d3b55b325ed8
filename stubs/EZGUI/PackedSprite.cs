// Stand-in for EZ GUI (PackedSprite): a sprite that plays named frame animations at a frame rate.
using System;
using UnityEngine;

[Serializable]
public class SpriteAnimation {
	public string name;
	public int frames = 1;
	public float framerate = 15f;
	public bool loop = true;
	internal int _frame;

	public SpriteAnimation() { }
	public SpriteAnimation(string name, int frames, float framerate) { this.name = name; this.frames = frames; this.framerate = framerate; }
	public int GetFrameCount() { return frames; }
	public int GetCurPosition() { return _frame; }
}

public class PackedSprite : SpriteRoot {
	public SpriteAnimation[] animations = new SpriteAnimation[0];
	int _cur = -1;
	bool _playing, _paused;
	float _time;

	/// <summary>
	/// Empty in this stub. EZ GUI's PackedSprite uses Start to set up its animations and can play a
	/// default one, so here nothing plays until PlayAnim is called.
	/// </summary>
	public void Start() { }

	public void Update() {
		SpriteAnimation a = GetCurAnim();
		if (a == null || !_playing || _paused || a.framerate <= 0f) return;
		for (_time += Time.deltaTime; _playing && _time >= 1f / a.framerate; _time -= 1f / a.framerate) {
			if (a._frame + 1 < a.frames) a._frame++;
			else if (a.loop) a._frame = 0;
			else _playing = false;
		}
	}

	public SpriteAnimation GetCurAnim() { return _cur < 0 ? null : animations[_cur]; }

	public void PlayAnim(int index, int frame = 0) {
		if (index < 0 || index >= animations.Length) return;
		_cur = index;
		_playing = true;
		_time = 0f;
		SetCurFrame(frame);
	}
	public void PlayAnim(string name, int frame = 0) { PlayAnim(Array.FindIndex(animations, a => a.name == name), frame); }
	public void PlayAnim(SpriteAnimation anim, int frame = 0) { PlayAnim(Array.IndexOf(animations, anim), frame); }
	public void DoAnim(string name) { if (!_playing || GetCurAnim().name != name) PlayAnim(name); }
	public void StopAnim() { _playing = false; }
	public void PauseAnim() { _paused = true; }
	public void UnpauseAnim() { _paused = false; }
	public void SetCurFrame(int frame) {
		SpriteAnimation a = GetCurAnim();
		if (a != null) a._frame = Mathf.Clamp(frame, 0, a.frames - 1);
	}
	public void SetFramerate(float fps) { if (_cur >= 0) animations[_cur].framerate = fps; }
	public void Delete() { StopAnim(); Hide(true); }
}
