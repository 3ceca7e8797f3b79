/*
 * Shows the point balance in a Text. After the first value, each change is animated by stepping
 * the displayed number once per frame toward the new total, while an add or subtract animator
 * state and particles play. SetPointsWithAnimation picks the per-frame step and the target, and
 * Update applies them.
 */
using UnityEngine;
using UnityEngine.UI;
using com.CYNORIX.GameManagerFramework;

public class UserDataViewController : ScenePlug {

    const string ANIM_ADD_POINTS = "Suma";
    const string ANIM_SUB_POINTS = "Resta";
    const string ANIM_MAX_POINTS = "No_points";

    [RedNull]
    public Text pointsText;

	[Header("Animator y Particulas para el momento en que recogemos y gastamos puntos")]
    [RedNull]
    public Animator _animator;
	public ParticlesController _particles;
	
	/// <summary>
	/// The value the next animation starts from; Update sets it to the target once stepping begins.
	/// </summary>
	int initPoints;
	int pointsToSum;

    int initPointsToShow;
    int finishPointsToShow;

    [Debug]
    public bool _isAnimating = false;

    bool isFirstTime = true;

    void OnEnable() {
        if(_animator == null) {
            _animator = base.GetComponent<Animator>();
        }
		if(_particles == null) {
			_particles = base.GetComponent<ParticlesController>();
		}
    }
    
	protected override void OnSceneInit(BaseScene scene) {
        base.OnSceneInit(scene);
	}

    public void Update() {
        // While pointsToSum is non-zero, the step is added each frame until the shown value
        // reaches or passes the target, and then the target itself is written. The step is not
        // reset afterwards, so the target keeps being written every frame.
        if(pointsToSum > 0) {
            if(initPointsToShow < finishPointsToShow) {
                initPointsToShow += pointsToSum;
                pointsText.text = initPointsToShow.ToString();

                initPoints = finishPointsToShow;
            } else {
                pointsText.text = finishPointsToShow.ToString();
            }
        } else if(pointsToSum < 0) {
            if(initPointsToShow > finishPointsToShow) {
                initPointsToShow += pointsToSum;
                pointsText.text = initPointsToShow.ToString();

                initPoints = finishPointsToShow;
            } else {
                pointsText.text = finishPointsToShow.ToString();
            }
        }
    }

    public virtual void SetPoints(int points) {
        if(pointsText == null) {
            Debug.LogWarning("[UserDataViewController] pointsText == NULL");
            return;
        }

        // The first value is shown straight away without animation and becomes the starting point
        // for later changes.
        if(isFirstTime) {
            initPoints = points;
            isFirstTime = false;
            pointsText.text = points.ToString();
            return;
        }

        SetPointsWithAnimation(initPoints, points, 1);
    }

    void SetPointsWithAnimation(int pointsIni, int pointsFinish, float seconds) {
        initPointsToShow = initPoints;

        // The duration becomes a count of frames at 60 per second, so one second gives 60 steps.
        seconds *= 60;

        float diff = (float) (pointsFinish - pointsIni) / (float) seconds;
		// Example: from 100 to 1100, diff is 1000/60 ≈ 16.67 and the step becomes 16. From 100 to
		// 130, diff is 0.5 and the step is forced to 1, so small changes still move. A zero change
		// gives step 0, and the final number is written at once.
		if(diff < 1 && diff > 0) {
			pointsToSum = 1;
		} else if(diff > -1 && diff < 0) {
            pointsToSum = -1;
        } else {
            pointsToSum = (int) diff;
        }

        if(pointsToSum > 0) {
            DoAnimAddPoints();
            DoPlayParticles();
        } else if(pointsToSum < 0) {
            DoAnimSubPoints();
            DoPlayParticles();
        } else {
            pointsText.text = pointsFinish.ToString();
        }

        // Set after the step is chosen; Update starts using it on the next frame.
        finishPointsToShow = pointsFinish;
    }

    public void DoAnimAddPoints() {
        if(_animator != null) {
            // Restarts the named state on layer 0 from its beginning, even if it is already
            // playing.
            _animator.Play(ANIM_ADD_POINTS, 0, 0);
        }
    }

    public void DoAnimSubPoints() {
        if(_animator != null) {
            _animator.Play(ANIM_SUB_POINTS, 0, 0);
        }
    }

    public void DoAnimMaxPoints() {
        if(_animator != null) {
            _animator.Play(ANIM_MAX_POINTS, 0, 0);
        }
    }
	
	public void DoPlayParticles() {
		if(_particles != null) {
			_particles.Play();
		}		
	}
}
