using UnityEngine;

/// <summary>
/// Classes inheriting from this one will be updated every X seconds
/// </summary>
public class UpdateElapsed : MonoBehaviour
{
    private float _time;
    [Range(0, 100)]
    public float updateTime = 1;

    protected virtual void Start()
    {
        // Starting at updateTime makes the first Update call MyUpdate at once.
        _time = updateTime;
    }
    protected virtual void Update()
    {
        // Uses unscaled time, so ticks keep coming while timeScale is 0.
        _time += Time.unscaledDeltaTime;
        if (_time >= updateTime)
        {
            // Resetting to zero drops the overshoot, so each interval runs up to a frame longer
            // than updateTime.
            ResetTimer();
            MyUpdate();
        }
    }

    /// <summary>
    /// Resets the timer. If called together with MyUpdate the update call will be called even before "updateTime"
    /// </summary>
    protected virtual void ResetTimer()
    {
        _time = 0;
    }

    /// <summary>
    /// Function that will be called every "updateTime" seconds
    /// </summary>
    protected virtual void MyUpdate()
    {
    }
}
