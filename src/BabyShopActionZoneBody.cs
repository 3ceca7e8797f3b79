/*
 * Body-painting zone. The first drop brings in the paint roller, and every drop recolors the body
 * texture painter, restarting it with a blur brush until its first-painting event switches back to
 * the normal brush. When the painter reports completion, the whole body is filled, the zone and
 * scene are flagged finished, the roller tool is notified, and the painter is switched off.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.CYNORIX.GameManagerFramework;

public class BabyShopActionZoneBody: ActionZoneCollision {
	public TexturePainter colorizedBody;
	public Animator painterRoller;
	public SpriteRenderer paintRollerObject;
	public PointPainter pointPainterBlur;
	public Texture2D blurBrush;
	public Texture2D normalBrush;
	public Animator coloredBody;
	public BabyShopScene scene;
	public BabyShopActionObjectPaintRoller painterRollerTool;
	
	/// <summary>
	/// Makes the roller entrance run only on the first drop, not on later color changes.
	/// </summary>
	bool firstTime = true;

	public override void Start()
	{
		// Removed again in OnDestroy.
		colorizedBody.OnCompleted += OnPaintFinish;
		base.Start();
	}
	
	public override void DoActionWithActionObject(ActionObject actionObject)
	{
		base.DoActionWithActionObject(actionObject);
		
		if(firstTime) {
			firstTime = false;
			StartCoroutine(painterRollerAppears());
		}

		colorizedBody.ChangeMaterial(actionObject.GetComponent<DataMaterial>().material);
		paintRollerObject.material=actionObject.GetComponent<DataMaterial>().materialTool;
		PaintBlurBrush();
	}
    
	public void OnPaintFinish()
	{
		colorizedBody.PaintAll();
		isFinished=true;
		scene.actionZoneFinish=true;
		painterRollerTool.OnPaintFinish();
		// Disabling the painter after PaintAll keeps further strokes from altering the finished
		// body.
		colorizedBody.enabled=false;
	}

	public void OnDestroy()
	{
		colorizedBody.OnCompleted -= OnPaintFinish;
		colorizedBody.OnFirstPainting -= OnPaintingBlurDone;
	}
	
	public IEnumerator painterRollerAppears(){
		painterRoller.GetComponent<Animator>().enabled=true;
		var _scene = GameManager.Instance.currentScene as AppScene;
		_scene.PlayAudio("BaseColor_Voice");
		painterRoller.Play ("In", 0);
		yield return StartCoroutine (painterRoller.WhilePlaying ("In"));
		// Turning the animator off after the clip stops it from driving the roller;
		// painterRollerDisappears does the same with "Out".
		painterRoller.GetComponent<Animator>().enabled=false;
	}

	public IEnumerator painterRollerDisappears(){
		painterRoller.GetComponent<Animator>().enabled=true;
		painterRoller.Play ("Out", 0);
		yield return StartCoroutine (painterRoller.WhilePlaying ("Out"));
		painterRoller.GetComponent<Animator>().enabled=false;
	}
	void PaintBlurBrush()
	{
		colorizedBody.Clean();
		colorizedBody.ChangeBrush(blurBrush);
		pointPainterBlur.Activate();
		// Subscribed on each drop and removed inside OnPaintingBlurDone, so each subscription
		// handles one first-painting event.
		colorizedBody.OnFirstPainting += OnPaintingBlurDone;
	}
	
	void OnPaintingBlurDone()
	{
		pointPainterBlur.Dectivate();
		colorizedBody.ChangeBrush(normalBrush);
		coloredBody.Play("Drop");
		coloredBody.gameObject.GetComponent<BoxCollider2D>().enabled=true;
		colorizedBody.OnFirstPainting -= OnPaintingBlurDone;
	}
}
