/*
 * Scrolls two spawned floor pieces along x on each unpaused frame and wraps each one back by two
 * element widths past a threshold, so the strip repeats.
 */
using UnityEngine;

public class FloorBehaviour : MonoBehaviour
{
    public float _floorSpeedBelow = 0f;

    public GameObject _floor0Below;
    public GameObject _floor1Below;

    public float _floorElementWidth = 11f;
    public float _initOffset = -15f;

    // Use this for initialization
    private void Start()
    {
        // Swaps the prefab fields for the spawned instances; the second instance starts
        // _initOffset away along x.
        _floor0Below = Instantiate(_floor0Below, transform.position, transform.rotation) as GameObject;
        _floor1Below = Instantiate(_floor1Below, transform.position + new Vector3(_initOffset, -0f, 0f), transform.rotation) as GameObject;
    }

    // Update is called once per frame
    private void Update()
    {
        if (MonobehaviourSingleton<LevelLoader>.Instance().IsPaused())
        {
            return;
        }

        float aBelowSpeed = _floorSpeedBelow * Time.deltaTime;
        float aBelowAdjust = 0f;

        // The wrap point is 2 × width + offset. With 11 and -15 it is 7, so a piece at 7.1 jumps
        // back by 22 to about -14.9, plus this frame's step.
        if (_floor0Below.transform.position.x > _floorElementWidth * 2 + _initOffset)
        {
            aBelowAdjust = _floorElementWidth * 2;
        }
        _floor0Below.transform.position += new Vector3(aBelowSpeed - aBelowAdjust, 0, 0);

        aBelowAdjust = 0;
        if (_floor1Below.transform.position.x > _floorElementWidth * 2 +_initOffset)
        {
            aBelowAdjust = _floorElementWidth * 2;
        }
        _floor1Below.transform.position += new Vector3(aBelowSpeed - aBelowAdjust, 0, 0);
    }
}
