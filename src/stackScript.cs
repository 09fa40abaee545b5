/*
 * Runs one round of the stacking game. Start builds four boxes from boxPrefab, sets their sliding
 * bounds and colors, and waits in the ready state until a released touch starts play. Each frame
 * Update slides boxObjects[0] back and forth on x or y, and a press stops it; the stopped box is
 * then compared with boxObjects[1] to end the game, trim the overhang into a separate brick, or
 * snap a near-exact landing as a perfect. After each landing the stack sinks one box height, the
 * array shifts down and a new box spawns on the other axis. At game over the kept boxes are laid
 * out again under towerObject.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class stackScript : MonoBehaviour
{
    // Moving range value
    const float MOVING_RANGE = 2;
    // Game state - 1. Game ready for start, 2. Playing........, 3. Game over
    const int GAME_READY = 1;
    const int GAME_START = 2;
    const int GAME_OVER = 3;
    // Player state - 1. Normal state, 2. Perfect
    const int PLAYER_EFFECT = 2;
    /// <summary>
    /// PLAYER_MOVING is also used as moveState 1; moveState further takes 5 (sinking after an X
    /// stop) and 6 (sinking after a Y stop).
    /// </summary>
    const int PLAYER_MOVING = 1;
    // Color period
    const float COLOR_PERIOD = 8;

    public Text pointText;
    private int playerPoint;

    /// <summary>
    /// Counts perfect landings in this round; it is shown in coinText and not saved.
    /// </summary>
    private int playerCoin;
    public GameObject pnlReset;
    public Text coinText;
    public Text bestText;

    private GameObject effectObject;

    public GameObject pnlStart;
    public GameObject planeObject;
    public GameObject towerObject;

    // Moving speed
    public float speed;
    /// <summary>
    /// Slide speed for the current box: speed times the box's size ratio to boxPrefab on the moving
    /// axis, never below half of speed.
    /// </summary>
    private float moveSpeed;

    // Living box
	public GameObject[] boxObjects;
    /// <summary>
    /// boxPrefab's size is the reference for bounds, speed and tower spacing. boxObjects slot 0
    /// holds the sliding box and higher slots the boxes beneath it; its length caps how many boxes
    /// sink with the stack.
    /// </summary>
    public GameObject boxPrefab;
    public GameObject brickPrefab;

    public Material[] planeMats;
    public Material[] stack1Mats;
    public Material[] stack2Mats;

    public GameObject stackSprite;

    // Moving state - 1. Moving on the X-axis, 2. Stopped on the X-axis, 3. Moving on the Y-axis, 4. Stopped on the Y-axis
    private int moveState;
    // Map direction - 1. Positive direction, -1. opposite direction
    private int moveDirect;
    // Map by max point
    private Vector3 maxPost;
    // Map by min point
    private Vector3 minPost;
    // Living box number
    private int stackSize;
    // Distance to falling
	private float downDist;
    /// <summary>
    /// Units per second at which the stack sinks while downDist, the remaining distance, counts
    /// down to zero.
    /// </summary>
    public float downSpeed;

    // Game state - 1. Game ready for start, 2. Playing........, 3. Game over
	private int gameState;

	public AudioClip landSound;
	public AudioClip perfectSound;
	public AudioClip deadSound;

    // Player state - 1. Normal state, 2. Perfect
	private int playerState;
    // Color direct
    private float colorDirect;
    // Color period
    private float colorPeriod;
    /// <summary>
    /// Index into stack1Mats and stack2Mats, whose paired colors are the two ends of the gradient
    /// GetStackMat steps through.
    /// </summary>
    private int indexColor;

    // Start effect time
    private float effectDelay;
    // Width of effect object
    private float effectBorder;
    // Effect animation speed
    private float effectSpeed;
    public GameObject effectPrefab;

	/// <summary>
	/// Bonus for the next perfect landing: 1 at start, plus 1 after each perfect, back to 1 after
	/// any trimmed landing.
	/// </summary>
	private int perfectPoint;
    /// <summary>
    /// Starting world position of stackSprite, used at game over to put it and the tower back in
    /// place.
    /// </summary>
    private Vector3 towerPost;//stacksprite

	void Start ()
    {
		perfectPoint = 1;
		playerState = PLAYER_MOVING;

        // A saved index at or past the end of stack1Mats falls back to the last pair; with no
        // saved value, 5 is used.
        indexColor = PlayerPrefs.GetInt("ForceColor", 5);
        if (indexColor >= stack1Mats.Length)
        {
            indexColor = stack1Mats.Length - 1;
        }

		colorDirect = 1;

        pnlReset.SetActive(false);

        towerObject.SetActive(false);
        towerPost = stackSprite.transform.position;

        gameState = GAME_READY;
        downDist = 0;
        playerPoint = 0;
        moveDirect = 1;
		// Copies of the chosen materials give stackSprite's children their top colors: child 1
		// takes the stack1 emission color, child 0 a blend 75% of the way from the stack2 emission
		// color toward it.
		GameObject stackObject = stackSprite.transform.GetChild (1).gameObject;
		Material lastMat = new Material (stack1Mats [indexColor]);
        lastMat.EnableKeyword("_EMISSION");
        stackObject.GetComponent<Renderer>().material.SetColor("_TopColor", lastMat.GetColor("_EmissionColor"));
		Material firstMat = new Material (stack2Mats [indexColor]);
        firstMat.EnableKeyword("_EMISSION");
		GameObject firstStackObject = stackSprite.transform.GetChild (0).gameObject;
        firstStackObject.GetComponent<Renderer>().material.SetColor("_TopColor", Color.Lerp(firstMat.GetColor("_EmissionColor"), lastMat.GetColor("_EmissionColor"), 0.75f));

        int index = PlayerPrefs.GetInt("BackColor", 5);
        if (index >= planeMats.Length)
        {
            index = planeMats.Length - 1;
        }
        planeObject.GetComponent<Renderer>().material = planeMats[index];

        moveSpeed = speed;

        // The first sliding range spans two prefab sizes on each side of the prefab position on
        // both x and y; later boxes recompute it when spawned.
        maxPost = boxPrefab.transform.position;
        maxPost.x += MOVING_RANGE * boxPrefab.GetComponent<Renderer>().bounds.size.x;
        maxPost.y += MOVING_RANGE * boxPrefab.GetComponent<Renderer>().bounds.size.y;
        minPost = boxPrefab.transform.position;
        minPost.x -= MOVING_RANGE * boxPrefab.GetComponent<Renderer>().bounds.size.x;
		minPost.y -= MOVING_RANGE * boxPrefab.GetComponent<Renderer>().bounds.size.y;
        // Four slots are filled at start, so boxObjects must hold at least four elements.
        stackSize = 4;

		colorPeriod = COLOR_PERIOD;

        // Built from slot 3 downward so each middle slot can reuse the material of the slot above
        // it in index: slots 3, 2 and 1 share one GetStackMat result, and slot 0, the first
        // sliding box, gets the next step.
        for (int i = stackSize - 1; i >= 0; i--)
        {
            Vector3 post = boxPrefab.transform.position;
            boxObjects[i] = (GameObject)Instantiate(boxPrefab, post, Quaternion.identity);
            // Slot i sits i box heights below the prefab along z, so z is the stacking axis and
            // slot 0 is on top.
            post.z -= i * boxObjects[i].GetComponent<Renderer>().bounds.size.z;
            if (i == 0 || i == stackSize - 1)
            {
                boxObjects[i].GetComponent<Renderer>().material = GetStackMat();
            }
            else
            {
                boxObjects[i].GetComponent<Renderer>().material = boxObjects[i + 1].GetComponent<Renderer>().material;
            }
            boxObjects[i].transform.position = post;
        }

        // The first box starts at the low end of its x range and stays hidden until a touch starts
        // play.
        Vector3 startPost = boxObjects[0].transform.position;
        startPost.x = minPost.x;
        boxObjects[0].transform.position = startPost;

        boxObjects[0].SetActive(false);

        moveState = PLAYER_MOVING;
        // The perfect effect lasts while effectDelay, starting at effectBorder, drops by 5% of
        // effectBorder per frame; it ends after about 20 frames, independent of elapsed time.
        effectBorder = 0.12f * effectPrefab.GetComponent<Renderer>().bounds.size.x;
        effectSpeed = effectBorder * 0.05f;

        // FX set to 1 mutes every sound played through this AudioSource.
        if (PlayerPrefs.GetInt("FX") == 1)
        {
            GetComponent<AudioSource>().mute = true;
        }

        // Shown once here, so the text holds the best from before this round.
        ShowBest();
    }

    /// <summary>
    /// Returns a new material copied from stack1Mats, with colors blended toward stack2Mats by
    /// colorPeriod / COLOR_PERIOD. colorPeriod moves one step per call and bounces: from its start
    /// at 8, the first calls give 6, 5, 4, 3, 2, 1, 0, then 2, 3 up to 8, then 6 again.
    /// </summary>
    Material GetStackMat()
    {
        Material mat = new Material(stack1Mats[indexColor]);
		colorPeriod += colorDirect;
		if (colorPeriod > COLOR_PERIOD) {

			colorDirect = -1.0f;
			colorPeriod = COLOR_PERIOD - 2.0f;

		} else if (colorPeriod < 0.0f) {

			colorDirect = 1.0f;
			colorPeriod = 2.0f;
		}
        mat.EnableKeyword("_EMISSION");
        // t = colorPeriod / 8, so at 0 the color is pure stack1, at 8 pure stack2, and at 4
        // halfway.
        Color lightMatColor = Color.Lerp(stack1Mats[indexColor].GetColor("_Color"), stack2Mats[indexColor].GetColor("_Color"), colorPeriod / COLOR_PERIOD);
        Color emissionMatColor = Color.Lerp(stack1Mats[indexColor].GetColor("_EmissionColor"), stack2Mats[indexColor].GetColor("_EmissionColor"), colorPeriod / COLOR_PERIOD);

		Debug.Log ("R: " + lightMatColor.r + ",G: " + lightMatColor.g + ",B: " + lightMatColor.b);
		Debug.Log ("colorPeriod: " + colorPeriod + ",R: " + lightMatColor.r + ",G: " + lightMatColor.g + ",B: " + lightMatColor.b);
        mat.SetColor("_EmissionColor", emissionMatColor);
        mat.SetColor("_Color", lightMatColor);

        return mat;
    }

	/// <summary>
	/// Input is handled while ready or playing; gameplay then advances by moveState each frame
	/// until the game ends.
	/// </summary>
	void Update ()
    {
        // If game menu is playing, check touch event
        if (gameState == GAME_READY || gameState == GAME_START)
        {
            // Input is read only on Android, from the first touch, and in the Windows editor, from
            // the left mouse button.
            if (Application.platform == RuntimePlatform.Android && Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    CheckTouch("began");
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    CheckTouch("ended");
                }
            }

            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    CheckTouch("began");
                }

                if (Input.GetMouseButtonUp(0))
                {
                    CheckTouch("ended");
                }
            }
        }
        // Play game
        if (gameState == GAME_START)
        {
            // Effect on perfect case
            if (playerState == PLAYER_EFFECT)
            {
                // Counts down the perfect effect per frame and removes it once one more step would
                // reach zero.
                if (effectDelay <= effectSpeed)
                {
                    Destroy(effectObject);
                    playerState = PLAYER_MOVING;
                }
                else
                {
                    effectDelay -= effectSpeed;
                }
            }

            // Moving map
            if (moveState == PLAYER_MOVING || moveState == 3)
            {
                // The box moves by deltaTime times moveSpeed; on passing a bound only the
                // direction flips, so the box may end a frame slightly outside the range and
                // returns on the next.
                float dist = Time.deltaTime * moveSpeed;
                Vector3 boxPost = boxObjects[0].transform.position;
                if (moveState == PLAYER_MOVING)
                {
                    boxPost.x += moveDirect * dist;
                    if (boxPost.x < minPost.x)
                    {
                        moveDirect = 1;
                    }
                    else if (boxPost.x > maxPost.x)
                    {
                        moveDirect = -1;
                    }
                }
                else if (moveState == 3)
                {
                    boxPost.y += moveDirect * dist;
                    if (boxPost.y < minPost.y)
                    {
                        moveDirect = 1;
                    }
                    else if (boxPost.y > maxPost.y)
                    {
                        moveDirect = -1;
                    }
                }

                boxObjects[0].transform.position = boxPost;
            }

            // Falling maps
            else if (moveState == 5 || moveState == 6)
            {
                // The last step is clamped to the remaining downDist, so the stack sinks by
                // exactly one box height and downDist reaches exactly 0.
                float dist = Time.deltaTime * downSpeed;
                if (downDist < dist)
                {
                    dist = downDist;
                }

                if (playerState == PLAYER_EFFECT)
                {
                    Vector3 effectPost = effectObject.transform.position;
                    effectPost.z -= dist;
                    effectObject.transform.position = effectPost;
                }

                for (int i = 1; i < stackSize; i++)
                {
                    Vector3 post = boxObjects[i].transform.position;
                    post.z -= dist;
                    boxObjects[i].transform.position = post;
                }

                // stackSprite sinks with the boxes only until the stack is full; after that it is
                // parented to towerObject and no longer moved here.
                if (stackSize < boxObjects.Length)
                {
                    Vector3 post = stackSprite.transform.position;
                    post.z -= dist;
                    stackSprite.transform.position = post;
                }

                downDist -= dist;
                // The sink has finished: a new sliding box is cloned from the box just landed, so
                // it keeps its trimmed size, and is placed one box height above it.
                if (downDist == 0)
                {
                    Vector3 newPost = boxObjects[1].transform.position;
                    newPost.z += boxObjects[1].GetComponent<Renderer>().bounds.size.z;

                    GameObject boxObject = (GameObject)Instantiate(boxObjects[1], newPost, Quaternion.identity);
                    boxObject.GetComponent<Renderer>().material = GetStackMat();
                    boxObjects[0] = boxObject;

                    maxPost = boxObject.transform.position;
                    minPost = boxObject.transform.position;
                    // Boxes at least half the prefab size slide two of their sizes each way;
                    // narrower ones slide one prefab size. For a prefab width of 1, a 0.8 box gets
                    // ±1.6 and a 0.4 box ±1.
                    if (boxObject.GetComponent<Renderer>().bounds.size.x >= 0.5f * boxPrefab.GetComponent<Renderer>().bounds.size.x)
                    {
                        maxPost.x += MOVING_RANGE * boxObject.GetComponent<Renderer>().bounds.size.x;
                        minPost.x -= MOVING_RANGE * boxObject.GetComponent<Renderer>().bounds.size.x;
                    }
                    else
                    {
                        maxPost.x += boxPrefab.GetComponent<Renderer>().bounds.size.x;
                        minPost.x -= boxPrefab.GetComponent<Renderer>().bounds.size.x;
                    }

                    if (boxObject.GetComponent<Renderer>().bounds.size.y >= 0.5f * boxPrefab.GetComponent<Renderer>().bounds.size.y)
                    {
                        maxPost.y += MOVING_RANGE * boxObject.GetComponent<Renderer>().bounds.size.y;
                        minPost.y -= MOVING_RANGE *  boxObject.GetComponent<Renderer>().bounds.size.y;
                    }
                    else
                    {
                        maxPost.y += boxPrefab.GetComponent<Renderer>().bounds.size.y;
                        minPost.y -= boxPrefab.GetComponent<Renderer>().bounds.size.y;
                    }

                    newPost = boxObject.transform.position;
                    // Axes alternate: after an X stop the new box starts at the top of its y range
                    // moving down; after a Y stop it starts at the low end of its x range moving
                    // up.
                    if (moveState == 5)
                    {
                        newPost.y = maxPost.y;
                        moveDirect = -1;
                        moveSpeed = speed * boxObject.GetComponent<Renderer>().bounds.size.y / boxPrefab.GetComponent<Renderer>().bounds.size.y;
                    }
                    else if (moveState == 6)
                    {
                        newPost.x = minPost.x;
                        moveDirect = 1;
                        moveSpeed = speed * boxObject.GetComponent<Renderer>().bounds.size.x / boxPrefab.GetComponent<Renderer>().bounds.size.x;
                    }

                    // Smaller boxes slide slower, but not below half speed: with speed 4 and a box
                    // 0.3 of the prefab width, 1.2 is raised to 2.
                    if (moveSpeed < 0.5f * speed)
                    {
                        moveSpeed = 0.5f * speed;
                    }

                    boxObject.transform.position = newPost;
                    // Every landing scores 1, on top of any perfect bonus.
                    playerPoint++;
                    pointText.text = playerPoint.ToString();
					// 5 becomes 3 (slide on Y) and 6 becomes 1 (slide on X).
					if (moveState == 5)
                    {
                        moveState = 3;
                    }
                    else if (moveState == 6)
                    {
                        moveState = PLAYER_MOVING;
                    }
                }
            }

            // Stopped on the X-axis or Y-axis
            else if (moveState == 2 || moveState == 4)
            {
                // Game over case
                if ((Mathf.Abs(boxObjects[0].transform.position.x - boxObjects[1].transform.position.x) > boxObjects[0].GetComponent<Renderer>().bounds.size.x)
                    || (Mathf.Abs(boxObjects[0].transform.position.y - boxObjects[1].transform.position.y) > boxObjects[0].GetComponent<Renderer>().bounds.size.y))
                {
                    // The game ends when the boxes no longer overlap, meaning the offset on either
                    // axis exceeds the stopped box's size. The box is replaced by a brick of the
                    // same size.
                    GameObject overObject = (GameObject)Instantiate(brickPrefab, boxObjects[0].transform.position, Quaternion.identity);
                    overObject.GetComponent<Renderer>().material = GetStackMat();
                    Vector3 scale = overObject.transform.localScale;
                    scale.x *= boxObjects[0].GetComponent<Renderer>().bounds.size.x / brickPrefab.GetComponent<Renderer>().bounds.size.x;
                    scale.y *= boxObjects[0].GetComponent<Renderer>().bounds.size.y / brickPrefab.GetComponent<Renderer>().bounds.size.y;

                    overObject.transform.localScale = scale;

                    overObject.transform.position = boxObjects[0].transform.position;

                    Destroy(boxObjects[0]);

                    // Best and Last are each written only when this round's points exceed the
                    // stored value.
                    if (playerPoint > PlayerPrefs.GetInt("Best", 0))
                    {
                        PlayerPrefs.SetInt("Best", playerPoint);
                    }
                    if (playerPoint > PlayerPrefs.GetInt("Last", 0))
                    {
                        PlayerPrefs.SetInt("Last", playerPoint);
                    }

					GetComponent<AudioSource>().PlayOneShot(deadSound);
                    gameState = GAME_OVER;

                    // GotoGameOver runs 1.5 s later; input already stops now because gameState is
                    // GAME_OVER.
                    Invoke("GotoGameOver", 1.5f);
                }

                else
                {
                    // An offset of more than 1/20 of the lower box's size on either axis trims the
                    // box; anything up to 5% counts as perfect. With a width of 1, an offset of
                    // 0.06 trims and 0.05 is perfect.
                    if ((Mathf.Abs(boxObjects[0].transform.position.x - boxObjects[1].transform.position.x) * 20f > boxObjects[1].GetComponent<Renderer>().bounds.size.x)
                    || (Mathf.Abs(boxObjects[0].transform.position.y - boxObjects[1].transform.position.y) * 20f > boxObjects[1].GetComponent<Renderer>().bounds.size.y))
                    {
                        GameObject overObject = (GameObject)Instantiate(brickPrefab, boxObjects[0].transform.position, Quaternion.identity);
                        overObject.GetComponent<Renderer>().material = GetStackMat();
                        Vector3 scale = boxObjects[0].transform.localScale;
                        // The kept box shrinks on the offset axis by the overlapping fraction:
                        // width 1 and offset 0.3 multiply its x scale by 0.7. The other axis has
                        // no offset and keeps a factor of 1.
                        scale.x *= (boxObjects[1].GetComponent<Renderer>().bounds.size.x - Mathf.Abs(boxObjects[0].transform.position.x - boxObjects[1].transform.position.x)) / boxObjects[1].GetComponent<Renderer>().bounds.size.x;
                        scale.y *= (boxObjects[1].GetComponent<Renderer>().bounds.size.y - Mathf.Abs(boxObjects[0].transform.position.y - boxObjects[1].transform.position.y)) / boxObjects[1].GetComponent<Renderer>().bounds.size.y;
                        Vector3 overObjectScale = overObject.transform.localScale;
                        // The cut-off brick takes the offset as its size on the moving axis and
                        // the lower box's size on the other.
                        if (boxObjects[0].transform.position.x != boxObjects[1].transform.position.x)
                        {
                            overObjectScale.x *= Mathf.Abs(boxObjects[0].transform.position.x - boxObjects[1].transform.position.x) / brickPrefab.GetComponent<Renderer>().bounds.size.x;
                            overObjectScale.y *= boxObjects[1].GetComponent<Renderer>().bounds.size.y / brickPrefab.GetComponent<Renderer>().bounds.size.y;
                        }
                        else
                        {
                            overObjectScale.x *= boxObjects[1].GetComponent<Renderer>().bounds.size.x / brickPrefab.GetComponent<Renderer>().bounds.size.x;
                            overObjectScale.y *= Mathf.Abs(boxObjects[0].transform.position.y - boxObjects[1].transform.position.y) / brickPrefab.GetComponent<Renderer>().bounds.size.y;
                        }

                        boxObjects[0].transform.localScale = scale;
                        overObject.transform.localScale = overObjectScale;

                        Vector3 boxPost = boxObjects[0].transform.position;
                        Vector3 overObjectPost = boxObjects[0].transform.position;

                        if (boxObjects[0].transform.position.x > boxObjects[1].transform.position.x)
                        {
                            // Kept part is aligned to the lower box's edge on the side it
                            // overhung, and the falling piece sits half a box further out; on the
                            // axis with no offset both keep the box's coordinate.
                            boxPost.x = (boxObjects[1].transform.position.x + (boxObjects[1].GetComponent<Renderer>().bounds.size.x - boxObjects[0].GetComponent<Renderer>().bounds.size.x) / 2.0f);
                            // With the lower box at x 0 and width 1 and the stopped box at 0.3,
                            // the kept part of width 0.7 is centered at 0.15 and the brick at
                            // 0.65, spanning 0.5 to 0.8.
                            overObjectPost.x = (boxPost.x + boxObjects[1].GetComponent<Renderer>().bounds.size.x / 2.0f);
                        }
                        else if (boxObjects[0].transform.position.x < boxObjects[1].transform.position.x)
                        {
                            boxPost.x = (boxObjects[1].transform.position.x - (boxObjects[1].GetComponent<Renderer>().bounds.size.x - boxObjects[0].GetComponent<Renderer>().bounds.size.x) / 2.0f);
                            overObjectPost.x = (boxPost.x - boxObjects[1].GetComponent<Renderer>().bounds.size.x / 2.0f);
                        }

                        if (boxObjects[0].transform.position.y > boxObjects[1].transform.position.y)
                        {
                            boxPost.y = (boxObjects[1].transform.position.y + (boxObjects[1].GetComponent<Renderer>().bounds.size.y - boxObjects[0].GetComponent<Renderer>().bounds.size.y) / 2.0f);
                            overObjectPost.y = (boxPost.y + boxObjects[1].GetComponent<Renderer>().bounds.size.y / 2.0f);
                        }
                        else if (boxObjects[0].transform.position.y < boxObjects[1].transform.position.y)
                        {
                            boxPost.y = (boxObjects[1].transform.position.y - (boxObjects[1].GetComponent<Renderer>().bounds.size.y - boxObjects[0].GetComponent<Renderer>().bounds.size.y) / 2.0f);
                            overObjectPost.y = (boxPost.y - boxObjects[1].GetComponent<Renderer>().bounds.size.y / 2.0f);
                        }

                        boxObjects[0].transform.position = boxPost;
                        overObject.transform.position = overObjectPost;

                        // A trimmed landing ends the perfect chain.
                        if (perfectPoint > 1)
                        {
                            perfectPoint = 1;
                        }
                    }

                    // Perfect case
                    else
                    {
                        // A perfect snaps the box onto the one below on x and y, so its size is
                        // unchanged.
                        Vector3 boxPost = boxObjects[0].transform.position;
                        boxPost.x = boxObjects[1].transform.position.x;
                        boxPost.y = boxObjects[1].transform.position.y;
                        boxObjects[0].transform.position = boxPost;
						GetComponent<AudioSource>().PlayOneShot(perfectSound);
                        // Consecutive perfects pay 1, 2, 3 and so on, plus the 1 every landing
                        // scores, so the third in a row adds 4.
                        playerPoint += perfectPoint;
                        playerCoin += 1;
                        coinText.text = playerCoin.ToString();
                        perfectPoint++;

                        effectObject = (GameObject)Instantiate(effectPrefab);
                        Vector3 effectPost = effectPrefab.transform.position;
                        effectPost.x = boxPost.x;
                        effectPost.y = boxPost.y;
                        effectObject.transform.position = effectPost;

                        Vector3 effectScale = effectObject.transform.localScale;
                        Vector3 effectSize = effectObject.GetComponent<Renderer>().bounds.size;
                        Vector3 boxSize = boxObjects[0].GetComponent<Renderer>().bounds.size;
                        // The effect's local x and z scales are set from the box's x and y sizes
                        // plus effectBorder, relative to the effect's current bounds; effectDelay
                        // starts the countdown.
                        effectDelay = effectBorder;
                        effectScale.x *= (effectDelay + boxSize.x) / effectSize.x;
                        effectScale.z *= (effectDelay + boxSize.y) / effectSize.y;
                        effectObject.transform.localScale = effectScale;

                        playerState = PLAYER_EFFECT;
                    }

                    // Set value
                    downDist = boxObjects[0].GetComponent<Renderer>().bounds.size.z;
                    // downDist is set to one box height for the sink. When every slot is in use,
                    // the bottom box is parented to towerObject before the shift drops it from the
                    // array; otherwise the stack grows by one, and stackSprite is parented once it
                    // fills.
                    if (stackSize == boxObjects.Length)
                    {
                        boxObjects[stackSize - 1].transform.parent = towerObject.transform;
                    }
                    else if (stackSize < boxObjects.Length)
                    {
                        stackSize++;
                        if (stackSize == boxObjects.Length)
                        {
                            stackSprite.transform.parent = towerObject.transform;
                        }
                    }

                    // Shifting down puts the landed box in slot 1, the reference for the next
                    // landing; slot 0 keeps the same reference until the new box is spawned.
                    for (int i = stackSize - 1; i > 0; i--)
                    {
                        boxObjects[i] = boxObjects[i - 1];
                    }

                    // 2 becomes 5 and 4 becomes 6, so the sink keeps track of which axis was just
                    // used.
                    if (moveState == 2)
                    {
                        moveState = 5;
                    }
                    else if (moveState == 4)
                    {
                        moveState = 6;
                    }
                }
            }
        }

	}

    /// <summary>
    /// Handles the press and release that Update passes as "began" and "ended".
    /// </summary>
    private void CheckTouch(string phase)
    {
        // A press during play plays the landing sound and stops the box if it is sliding; in other
        // move states only the sound plays.
        if (phase == "began" && gameState == GAME_START)
        {
			GetComponent<AudioSource>().PlayOneShot(landSound);
            if (moveState == PLAYER_MOVING)
            {
                moveState = 2;
            }
            else if (moveState == 3)
            {
                moveState = 4;
            }
        }

        // Play starts on release, so the press that began this touch does not also stop the first
        // box.
        if (phase == "ended" && gameState == GAME_READY)
        {
            pnlStart.SetActive(false);

            boxObjects[0].SetActive(true);
            gameState = GAME_START;
        }
    }
		
	//Move TowerObject to position new
    private void GotoGameOver()
    {
        // Gathers stackSprite and every remaining box except slot 0, which was destroyed, under
        // towerObject.
        if (stackSize < boxObjects.Length)
        {
            stackSprite.transform.parent = towerObject.transform;
        }
        for (int i = stackSize - 1; i > 0; i--)
        {
            boxObjects[i].transform.parent = towerObject.transform;
        }

        stackSprite.transform.position = towerPost;

        float dist = boxPrefab.GetComponent<Renderer>().bounds.size.z;
        // Lays the children out without gaps: child 1 goes three box heights below the prefab's z
        // and each later child one box height above the one before; child 0 is not moved.
        Vector3 post = towerObject.transform.GetChild(1).position;
        post.z = boxPrefab.transform.position.z - 3 * dist;
        towerObject.transform.GetChild(1).position = post;

        for (int i = 2; i < towerObject.transform.childCount; i++)
        {
            post = towerObject.transform.GetChild(i).position;
            post.z = towerObject.transform.GetChild(i - 1).position.z + dist;
            towerObject.transform.GetChild(i).position = post;
        }

        Vector3 scale = towerObject.transform.localScale;
        // Towers of more than 15 children shrink uniformly, so 30 children give half scale, and
        // they are lowered two box heights further.
        if (towerObject.transform.childCount > 15)
        {
            scale *= 15.0f / towerObject.transform.childCount;
        }
        towerObject.transform.localScale = scale;

        towerObject.SetActive(true);

        post = towerObject.transform.position;
        // Scaling moved stackSprite along with the tower, so the tower is shifted by that gap to
        // bring stackSprite back to towerPost.
        post += towerPost - stackSprite.transform.position;
        if (towerObject.transform.childCount > 15)
        {
            post.z -= 2 * dist;
        }
        towerObject.transform.position = post;

        pnlReset.SetActive(true);
    }

    void ShowBest()
    {
        bestText.text = "Best " + PlayerPrefs.GetInt("Best", 0);
    }

    public void replayClick()
    {
        Debug.Log("Replay Touch");
        Application.LoadLevel("MainGame");
    }

    public void homeClick()
    {
        Debug.Log("Home Touch");
        Application.LoadLevel("LaunchGame");
    }

    public void rateClick()
    {
        Debug.Log("Menu Touch");
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.stack3d");
    }


    /// <summary>
    /// Called after the sign-in that boardClick starts; on failure nothing is posted.
    /// </summary>
    void SignInCallback(bool success)
    {
        if (success)
        {
            DoPostScore();
        }
    }

    void DoPostScore()
    {
        // Posts the stored "Last" value; the leaderboard UI opens when the report completes,
        // whether or not it succeeded.
        long score = PlayerPrefs.GetInt("Last", 0);
        Social.ReportScore(score, GPGSIds.leaderboard_top_players,
            (bool success) =>
            {
                Social.ShowLeaderboardUI();
            });
    }


    /// <summary>
    /// Posts right away when signed in; otherwise it signs in first and posts through
    /// SignInCallback.
    /// </summary>
    public void boardClick()
    {
        if (PlayGamesPlatform.Instance.IsAuthenticated())
        {
            DoPostScore();
        }

        else
        {
            // Sign In
            Debug.Log("Sign In");
            PlayGamesPlatform.Instance.Authenticate(SignInCallback);
        }
    }

}
