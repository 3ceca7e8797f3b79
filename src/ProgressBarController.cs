/*
 * Animates a fill bar toward a target percentage at a fixed rate per second. AddValue and SetValue
 * change targetValue and raise OnProgressStart once per run. Update then moves value toward the
 * target each frame, sizes fillRect from the left edge inset by padding, raises OnProgressChange
 * on each moving frame, and raises OnProgressEnd on arrival.
 */
using UnityEngine;
using UnityEngine.Events;

public class ProgressBarController : MonoBehaviour
{
    [RedNull]
    public RectTransform contentRect;

    [RedNull]
    public RectTransform fillRect;

    [Debug]
    public float value;

    [Range(0.0f, 100.0f)]
    public float targetValue;

    [Range(1.0f, 100.0f)]
    public float progressSpeed = 100.0f;

    [Debug]
    public float maxWidth;
    public float padding = 5.0f;

    public UnityEvent OnProgressStart;
    public UnityEvent OnProgressChange;
    public UnityEvent OnProgressEnd;

    [Debug]
    public bool _updating = false;

    private void Awake()
    {
        maxWidth = fillRect.rect.width;
    }

    private void OnEnable()
    {
        // Recomputed on each enable as the gap on one side of a centred fill: a content width of
        // 210 and a fill width of 200 give 5.
        padding = (contentRect.rect.width - fillRect.rect.width) / 2;
    }

    private void Start()
    {
        SetFill(value);
    }

    private void Update()
    {
        // Clamping after each step stops overshoot: at 100 per second and a deltaTime of 0.02, a
        // move from 0 to 1 ends exactly at 1 after one frame.
        if (targetValue != value)
        {
            float direction = targetValue - value;

            if (direction > 0.0f)
            {
                value += progressSpeed * Time.deltaTime;
                if (value > targetValue)
                {
                    value = targetValue;
                }
            }
            else if (direction < 0.0f)
            {
                value -= progressSpeed * Time.deltaTime;
                if (value < targetValue)
                {
                    value = targetValue;
                }
            }

            float width = maxWidth * value / 100.0f;
            SetFill(width);

            HandleOnProgressChange();
        }

        // _updating makes OnProgressEnd fire once per run, and only AddValue or SetValue set it. A
        // targetValue changed any other way animates without start or end events.
        if (targetValue == value && _updating)
        {
            _updating = false;
            HandleOnProgressEnd();
        }
    }

    private void SetFill(float width)
    {
        fillRect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, padding, width);
    }

    public void AddValue(float percentage)
    {
        // The sum is clamped to the range 0–100, so adding 30 to 90 gives 100.
        targetValue += percentage;

        if (targetValue > 100.0f)
        {
            targetValue = 100.0f;
        }

        if (targetValue < 0.0f)
        {
            targetValue = 0.0f;
        }

        if (!_updating)
        {
            _updating = true;
            HandleOnProgressStart();
        }
    }

    public void SetValue(float percentage)
    {
        // Out-of-range input is only logged and leaves targetValue unchanged, and setting the
        // current target raises no start event.
        if (percentage < 0.0f || percentage > 100.0f)
        {
            Debug.LogWarning("[ProgressBarController] Percentage not valid!!!");
        }
        else if (targetValue != percentage)
        {
            targetValue = percentage;

            if (!_updating)
            {
                _updating = true;
                HandleOnProgressStart();
            }
        }
    }

    public virtual void HandleOnProgressStart()
    {
        OnProgressStart.Invoke();
    }

    public virtual void HandleOnProgressEnd()
    {
        OnProgressEnd.Invoke();
    }

    public virtual void HandleOnProgressChange()
    {
        OnProgressChange.Invoke();
    }
}
