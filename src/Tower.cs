/*
 * Drives one pooled arena tower. For straight-line modes, setPath enables the chosen shape and
 * computes its speed, raising it with arcade play time. It raises the tower after 4 s and sets the
 * spawner's TowersOnBool. After a further 5 to 9 s it starts moving the tower back and forth
 * between path[0] and path[1] without end, turning 180 degrees at each end. OnPooled kills both
 * sequences, sinks the tower, then returns it to the pool and gives its lane coordinate back to
 * the spawner's collection.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Tower : PooledObject
{

    public List<Vector3> path;
    public PoolManager.ObjectList towerType;
    public TowerSpawner spwanerRef;
    public List<float> collectionRef;
    TowerSpawner.Behaviour behaveMode;
    [HideInInspector]
    public float speedFactor;
    public int direction;
    public GameObject[] towerShape;
    public PSHandler particles;

    Color towercolor;
    Color defaultTowerColor;
    float factor;
    Coroutine rotn;
    int currentShape;
    Sequence mySequence1;
    Sequence newSequence;
    bool isTowerHit;
	int lastLevelHardMode;

	/// <summary>
	/// Captures the current shape's material color so ChangeColor and pooling can restore it.
	/// </summary>
	private void OnEnable()
	{
		isTowerHit = false;
        defaultTowerColor = towerShape[currentShape].GetComponent<MeshRenderer>().material.color;
    }
	public override void OnPooled()
	{
        mySequence1.Kill();
        newSequence.Kill();

        Sequence killSequence = DOTween.Sequence();
        // A tower hit since it was enabled shakes before sinking.
        if (isTowerHit)
            killSequence.Append(transform.DOShakePosition(0.5f, 0.15f, 75, 90, false, true));  
        killSequence.Append(transform.DOMoveY(-0.1f, 0.2f));
        killSequence.Append(transform.DOScaleY(0, 0.8f));
        // TowersOnBool is cleared at once, while the base pooling, color reset, liveTowers
        // decrement and lane release wait until the sink animation ends.
        spwanerRef.TowersOnBool = false;
        killSequence.AppendCallback(() =>
        {
            base.OnPooled();
            towerShape[currentShape].SetActive(false);
            towerShape[currentShape].GetComponent<MeshRenderer>().material.color = defaultTowerColor;
            spwanerRef.liveTowers--;
            // The freed lane is its z for horizontal paths and its x otherwise, matching how the
            // spawner's collection is read.
            if (behaveMode == TowerSpawner.Behaviour.Horizontal)
                collectionRef.Add(path[0].z);
            else
                collectionRef.Add(path[0].x);
        });
	}

    public void setPath(List<Vector3> waypoints, TowerSpawner.Behaviour mode, List<float> collection, float speed = 10,int shape=0)
    {
        spwanerRef.isCreated = true;
        for(byte j=0;j<towerShape.Length;j++)
        {
            towerShape[j].SetActive(false);
        }
        currentShape = shape;
        direction = 0;
        path = waypoints;
        collectionRef = collection;
        behaveMode = mode;
        towerShape[shape].SetActive(true);
        if (mode == TowerSpawner.Behaviour.VerticalReverse || mode == TowerSpawner.Behaviour.Horizontal || mode == TowerSpawner.Behaviour.Vertical)
        {
            // The speed argument is replaced for straight-line modes.
            speed = 0.02f;           
            if (GameManager.instance.gameMode != GameManager.GameMode.WorldTour && NwStopWatch.instance!=null)
            {
                // When the quotient passes both the current hard mode and the last level shown, a
                // level message shows and hard mode becomes the level mod 4, with 0 mapped to 1.
                // For example, level 4 gives 1 and level 6 gives 2.
                int levelCompleted = NwStopWatch.instance.getMinutes() / CONTROLLER.ARCADE_LEAGUE_PROMOTION_TIME;
                if (levelCompleted > (int)GameManager.instance.hardMode && levelCompleted>lastLevelHardMode)
                {
                    OnBoarding.instance.setWhiteFontSize();
                    OnBoarding.instance.showFeedbackText("LEVEL " + levelCompleted + " COMPLETED");
                    lastLevelHardMode = levelCompleted;
                    int tempLevelFactor = lastLevelHardMode % 4;
                    if (tempLevelFactor == 0)
                        tempLevelFactor = 1;
                    GameManager.instance.hardMode = (GameManager.HardMode)tempLevelFactor;
                }

                // For example, if this quotient is 2, speed rises from 0.02 to 0.03.
                speed += (NwStopWatch.instance.getMinutes() / CONTROLLER.ARCADE_DIFFICULTY_INCREASE_TIME) * 0.005f;
            }
            float distance = (path[1] - path[0]).magnitude;
            // speedFactor is the duration of each leg: a distance of 0.1 at speed 0.02 takes 5 s.
            speedFactor = distance / speed;
            spwanerRef.TowersOnBool = false;
            if (mySequence1 != null)
                mySequence1.Kill();
            mySequence1 = DOTween.Sequence();
            mySequence1.AppendInterval(4);
            mySequence1.AppendCallback(() =>
            {
                AudioManager.instance.PlayArcadeAudio(AudioManager.AudioIndex.TowerAppear);
                for (int i = 0; i < particles.TowerParticles.Length; i++)
                {
                    if (particles.TowerParticles[i] != null)
                        particles.TowerParticles[i].gameObject.SetActive(true);
                }
            });
            mySequence1.Append(transform.DOScaleY(1f, 0.6f));
            mySequence1.Append(transform.DOMoveY(0f, 0.4f));
            mySequence1.AppendCallback(() => spwanerRef.TowersOnBool = true);
            // With int arguments Random.Range excludes the upper bound, so the wait is 5 to 9 s.
            mySequence1.AppendInterval(Random.Range(5, 10));
            mySequence1.AppendCallback(() =>
            {        
                newSequence = DOTween.Sequence();
                newSequence.AppendCallback(() =>
                {
                    // direction is set from which side of x = 0 the leg's target lies.
                    if (path[1].x < 0)
                        direction = 1;//Right
                    else
                        direction = 2;//Left ;
                });
                newSequence.Append(transform.DOMove(path[1], speedFactor));
                newSequence.Append(transform.DORotate(new Vector3(0, 180, 0), 0.4f, RotateMode.Fast));
                newSequence.AppendCallback(() =>
                {
                    if (path[0].x < 0)
                        direction = 1;//Right
                    else
                        direction = 2;//Left ;
                });
                newSequence.Append(transform.DOMove(path[0], speedFactor));

                newSequence.Append(transform.DORotate(new Vector3(0, 0, 0), 0.4f, RotateMode.Fast));
                // Loops without end until OnPooled kills newSequence.
                newSequence.SetLoops(-1);

            });

        }
        else if(mode == TowerSpawner.Behaviour.Square)
        {
            
        }
    }

    public void OnTowerHit()
    {
        isTowerHit = true;
        particles.OneShot();

    }

    /// <summary>
    /// Flashes the given shape's material red, then sets it back to the color captured in OnEnable
    /// after a further 0.5 s.
    /// </summary>
    public void ChangeColor(int TowerNum)
    {
        Material TempMat = towerShape[TowerNum].GetComponent<Renderer>().material;
        Sequence newSequence = DOTween.Sequence();
        newSequence.Append(TempMat.DOColor(Color.red, 0.8f).SetEase(Ease.InOutFlash, 10, .5f));
        newSequence.AppendInterval(.5f);
        newSequence.AppendCallback(() => TempMat.color = defaultTowerColor);
    }

}
