/*
 * An event type whose payload is a string, built with EventBase's parameterless constructor.
 */
using UnityEngine;

public class PlaySoundEvent:EventBase<string> {
    public PlaySoundEvent():base() {}
}
