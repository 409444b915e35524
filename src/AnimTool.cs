/*
 * Shared tween helpers for opening and closing panels, a wild-symbol spin, a stepped radial fill,
 * a flying-coin burst and a dimming mask. Awake publishes the component through the static
 * instance. The coin burst needs InitCoinAnim first: that call caches a parent's children as a
 * pool, CoinCollect2 activates them, and each CoinMove coroutine hides its coin on arrival.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

public class AnimTool : MonoBehaviour {
	public static AnimTool instance;
    public Image mask;

    public Transform transCoinAnimParent;

    /// <summary>
    /// Coin pool filled by InitCoinAnim. CoinCollect2 always takes entries from index 0, so a burst
    /// of 5 uses the first five children.
    /// </summary>
    private List<Transform> listCoinTrans = new List<Transform>();

	private void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () {
        mask.gameObject.SetActive(false);
	}

    //初始化coin的动画
    public void InitCoinAnim(Transform transCoinAnimParent)
    {
        listCoinTrans.Clear();
        for(int i=0;i<transCoinAnimParent.childCount;i++)
        {
            listCoinTrans.Add(transCoinAnimParent.GetChild(i));
            listCoinTrans[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 移动动画开启 local坐标 适用与UGUI层
    /// </summary>
    public void MoveOpen (GameObject obj, Vector3 startLocalPos, Vector3 endLocalPos, Ease ease = Ease.OutBack, TweenCallback call = null, bool isNeedPlayClip = true) {
		obj.SetActive (true);
		obj.transform.localPosition = startLocalPos;
		obj.transform.DOLocalMove (endLocalPos, 0.5f).SetEase (ease).OnComplete (() => {
			if (call != null)
				call ();
		});
        if(isNeedPlayClip)
        {
            AudioManager.Instance().PlayEffectFromRes("Sound/Clip/panelShow");
        }
	}
	/// <summary>
	/// 移动动画开启 world坐标
	/// </summary>
	public void MoveWorldOpen (GameObject obj, Vector3 startWordPos, Vector3 endWordPos, Ease ease = Ease.OutBack, TweenCallback call = null, bool isNeedPlayClip = true) {
		obj.SetActive (true);
		obj.transform.position = startWordPos;
		// Unlike MoveOpen, this waits 0.5 s and then moves for 1 s in world space, so the callback
		// fires about 1.5 s after the call.
		obj.transform.DOMove (endWordPos, 1).SetEase (ease).SetDelay(0.5f).OnComplete (() => {
			if (call != null)
				call ();
		});
        if (isNeedPlayClip)
        {
            AudioManager.Instance().PlayEffectFromRes("Sound/Clip/panelShow");
        }
	}
	/// <summary>
	/// 移动动画关闭 local坐标 适用于UGUI层
	/// </summary>
	public void MoveClose (GameObject obj, Vector3 endLocalPos, float delayTime = 0) {
		// Captured before closing and written back after hiding, so the hidden object sits at its
		// open position again the next time it is shown.
		Vector3 curLocalPos = obj.transform.localPosition;
		obj.transform.DOLocalMove (endLocalPos, 0.3f).SetEase (Ease.InBack).SetDelay (delayTime).OnComplete (() => {
			obj.transform.localPosition = curLocalPos;
			obj.SetActive (false);
		});
	}
	/// <summary>
	/// 缩放动画开启
	/// </summary>
	public void ScaleOpen (GameObject obj, float delayTime = 0, bool isNeedPlayClip = true) {
		obj.SetActive (true);
		// With no delay the panel pops from 0.8 to full size. With a delay it starts at zero, so
		// it stays invisible until the tween begins.
		obj.transform.localScale = delayTime == 0 ? Vector3.one * 0.8f : Vector3.zero;
		obj.transform.DOScale (Vector3.one, 0.5f).SetEase (Ease.OutBack).SetDelay (delayTime);
        if (isNeedPlayClip)
        {
            AudioManager.Instance().PlayEffectFromRes("Sound/Clip/panelShow");
        }
	}
	/// <summary>
	/// 缩放动画关闭
	/// </summary>
	public void ScaleClose (GameObject obj, float delayTime = 0) {
		obj.transform.DOScale (Vector3.one * 0.2f, 0.3f).SetEase (Ease.InBack).SetDelay(delayTime).OnComplete (() => {
			obj.transform.localScale = Vector3.one;
			obj.SetActive (false);
		});
	}
	/// <summary>
	/// wild转动特效
	/// </summary>
	/// <param name="trans">Trans.</param>
	public void WildRotate(Transform trans){
        AudioManager.Instance().PlayEffectFromRes("Sound/Clip/longWild");
        if (MissionsManager.Instance().NextLevel == MissionLevel.Level17)
            return;
		// All three tweens are timed from the call: grow to 1.2 over 0–0.3 s, spin 720° around y
		// over 0.8–1.5 s, then shrink back to 1 over 2.0–2.1 s.
		trans.DOScale (1.2f, 0.3f);
		trans.DORotate (new Vector3 (0, 720, 0), 0.7f, RotateMode.FastBeyond360).SetDelay(0.8f);
		trans.DOScale(1f, 0.1f).SetDelay(2.0f);
        
    }


	/// <summary>
	///圆形图片填充动画
	/// </summary>
	/// <param name="img"> 圆形图片 </param>
	/// <param name="endValue">渐变的结束值</param>
	/// <param name="time">动画持续的时间</param>
	/// <param name="startValue">渐变的起始值 -1表示从当前开始</param>
	/// <param name="delayTime">延迟时间</param>
	public void CircleFill(Image img, float endValue, float time = 0.6f, float startValue = -1, float delayTime = 0)
	{
		// Arguments are boxed into one ArrayList because StartCoroutine by name passes a single
		// object. DoCircleFill unboxes them in this same order.
		ArrayList parameters = new ArrayList ();
		parameters.Add(img);
		parameters.Add(endValue);
		parameters.Add(time);
		parameters.Add(startValue);
		parameters.Add(delayTime);
		StartCoroutine("DoCircleFill",parameters);
	}

	IEnumerator DoCircleFill(ArrayList ary)
	{
		Image img = (Image)ary[0];
		float endValue = (float)ary[1];
		// One step per assumed 60 Hz tick, so time 0.6 gives 36 steps. Each step waits for a fixed
		// update, so the real duration follows the fixed timestep.
		float steps = (float)ary[2]*60;
		float startValue = (float)ary[3];
		float delayTime = (float)ary[4];

		if (startValue != -1)
		{
			img.fillAmount = startValue;
		}
		// The per-step delta is measured from the fill at call time, before the delay. Filling
		// from 0 to 0.9 over 36 steps adds 0.025 per step.
		float delta = (endValue - img.fillAmount) / steps;
		yield return new WaitForSeconds(delayTime);
		for (int i = 0; i < steps; i++)
		{
			yield return new WaitForFixedUpdate();
			img.fillAmount += delta;
		}
		img.fillAmount = endValue;
	}

    /// <summary>
    /// 收集很多Coin的动画 从世界坐标到世界坐标
    /// </summary>
    public void CoinCollect2(Vector3 startPos,Vector3 endPos,int coinCount = 10, TweenCallback call = null, float randDis = 1.5f)
    {
        coinCount = coinCount < listCoinTrans.Count ? coinCount : listCoinTrans.Count;
        for(int i=0;i<coinCount;i++)
        {
            listCoinTrans[i].gameObject.SetActive(true);
            startPos = new Vector3(startPos.x, startPos.y, 100);
            endPos = new Vector3(2, endPos.y, 104);
            // Each coin starts at a random offset of up to ±randDis horizontally and ±randDis/2
            // vertically from the start point.
            listCoinTrans[i].position = startPos + new Vector3(UnityEngine.Random.Range(-randDis, randDis), UnityEngine.Random.Range(-randDis * 0.5f, randDis * 0.5f));
            listCoinTrans[i].localScale = Vector3.one;
            StartCoroutine(CoinMove(listCoinTrans[i], listCoinTrans[i].position, endPos));
        }
        // A 2 s tween on this object's own scale acts as a timer for the callback, separate from
        // when the coins land.
        transform.DOScale(1, 2).OnComplete(() => 
        {
            if (call != null)
                call();
        });
        AudioManager.Instance().PlayEffectFromRes("Sound/Clip/animCoin");
    }


	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Flies one coin along a wandering path. It starts after a stagger, drifts for about 70% of
    /// the estimated frames while bending back toward the target, then lands with a 0.4 s tween and
    /// is hidden.
    /// </summary>
    IEnumerator CoinMove(Transform transCoin, Vector3 startPos, Vector3 endPos)
    {
        float shakeDuration = UnityEngine.Random.Range(0.1f, 0.8f);
        transCoin.DOShakeScale(shakeDuration, 0.8f, 10);
        //时间交错
        yield return new WaitForSeconds(0.1f * transCoin.GetSiblingIndex());
        //先随便移动
        float frame = 60 * Vector3.Distance(endPos, startPos) / 12;
        // The frame count assumes 12 units per second at 60 frames, so a distance of 12 gives 60
        // frames. Speed is then about 0.2 units per frame, varied by ±10%.
        float speed = Vector3.Distance(endPos, startPos) / frame * UnityEngine.Random.Range(0.9f, 1.1f);
        Vector3 oriDir = (endPos - startPos).normalized;
        Vector3 lastDir;
        // A random choice tilts the coin off course either sideways or vertically, so the coins
        // fan out instead of flying straight.
        if (UnityEngine.Random.Range(0, 100) > 50)
        {
            lastDir = (oriDir.normalized + new Vector3(-oriDir.x / Mathf.Abs(oriDir.x) * UnityEngine.Random.Range(-1f, 1f), 0).normalized).normalized;
        }
        else
        {
            lastDir = (oriDir.normalized + new Vector3(0, -oriDir.y / Mathf.Abs(oriDir.y) * UnityEngine.Random.Range(-1f, 1f), 0).normalized).normalized;
        }
        for (int i = 0; i < frame * 0.7f; i++)
        {
            yield return new WaitForEndOfFrame();
            Vector3 curDir = lastDir;
            // Every fifth frame the heading is averaged with the straight direction, which steers
            // the coin gradually back toward the target.
            if (i % 5 == 0)
            {
                curDir = (lastDir + oriDir).normalized;
            }
            transCoin.position += curDir * speed;
            lastDir = curDir;
        }
        transCoin.DOMove(endPos, 0.4f).SetEase(Ease.InSine).OnComplete(() => { transCoin.gameObject.SetActive(false); });
    }

    public void ShowMask(bool isTrue, Transform parent = null)
    {
        // When showing, the mask moves under parent (or this object) at local origin and fades to
        // 80% alpha over 0.5 s. When hiding, it fades out over 0.2 s and is deactivated only after
        // the fade completes.
        if(isTrue)
        {
            // Finishes any running fade first, so that a fade-out's callback can't hide the mask
            // shown here and the new fade-in starts from a settled alpha.
            mask.DOComplete();
            mask.gameObject.SetActive(true);
            if (!parent)
                parent = transform;
            // Index 0 puts the mask behind its siblings.
            mask.transform.SetParent(parent);
            mask.transform.SetSiblingIndex(0);
            mask.transform.localPosition = Vector2.zero;
            mask.DOFade(0.8f, 0.5f);
        }
        else
        {
            mask.DOFade(0, 0.2f).OnComplete(() =>
            {
                parent = transform;
                mask.gameObject.SetActive(false);
            });
        }
    }

}
