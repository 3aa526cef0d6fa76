/*
 * A Unity component for a puzzle block, which is either a draggable tray piece or a fixed
 * foundation piece on the board. controlBlockInit or foundationBlockInit places, scales and layers
 * it. The touch handlers move it through the bit-flag currentStatus. On release, a block dropped
 * low, overlapping another block, or never enlarged goes back to its slot and rotates if it barely
 * moved; otherwise it becomes a physics body. Trigger callbacks track overlap and fade the sprite,
 * and collisions settle a falling block. Update eases the return and calls GameOver on the
 * createBlock object when a physics block leaves the play area.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class blockobject : MonoBehaviour
{
    /// <summary>
    /// Screen-space pointer positions: touchDownPosition is where the touch began, and
    /// clickPosition is the latest pointer sample.
    /// </summary>
    Vector3 clickPosition, touchDownPosition;

    /// <summary>
    /// Home slot that the moveAnime easing in Update returns to.
    /// </summary>
    Vector3 initPosition;
    /// <summary>
    /// Tray scale. OnTouchUp compares localScale with it to tell whether a drag ever enlarged the
    /// block.
    /// </summary>
    Vector3 initScale;

    GameObject obj;
    public bool isFoundation;
    /// <summary>
    /// Degrees added per tap-rotation.
    /// </summary>
    const float RotateAngle = 45;
    float targetRotateAngle;

    /// <summary>
    /// Bit flags. Several checks test equality with none or touch, so any extra flag makes them
    /// fail.
    /// </summary>
    [SerializeField]
    public status currentStatus;

    /// <summary>
    /// Set by trigger enter/stay while touched; cleared on trigger exit and on each return-to-slot
    /// release.
    /// </summary>
    bool isCollision;

    AudioSource Audio;

    /// <summary>
    /// Powers of two so flags combine with | and &amp;. physicsMove and physicsStill are assigned
    /// outright, replacing every other flag.
    /// </summary>
    public enum status
    {
        none = 0,
        moveAnime = 1,
        moveRotate = 2,
        touch = 4,
        physicsStill = 8,
        physicsMove = 16
    }

    /// <summary>
    /// Tray blocks draw above foundation pieces. ColCheck drops a settled block to foundation
    /// order.
    /// </summary>
    const int ORDER_BLOCK = 30;
    const int ORDER_FOUNDATION = 20;

    /// <summary>
    /// The init methods set the transform and the stored home values together, so Start records the
    /// same values whether it runs before or after them.
    /// </summary>
    void Start()
    {
        initPosition = transform.position;
        initScale = transform.localScale;

        AudioClip se1 = Resources.Load("Sound/se_rotation", typeof(AudioClip)) as AudioClip;
        Audio = this.gameObject.AddComponent<AudioSource>();
        Audio.clip = se1;
        // Sound setting is read once here, so the rotation sound's mute state is fixed at start.
        if(GlobalParams.isSound == false)
            Audio.mute = true;
    }

    /// <summary>
    /// num picks one of eight tray slots, two rows of four (0-3 at y -2.5, 4-7 at y -3.5); an
    /// unmatched num keeps the current position. blockNum picks the scale, and unmatched ids keep
    /// the current scale. Example: num 5 with blockNum 211 gives (-0.66, -3.5) at scale 0.35.
    /// </summary>
    public void controlBlockInit(int num, int blockNum)
    {
        Vector3 createPos = this.transform.position;
        switch (num)
        {
            case 0:
                createPos = new Vector3(-2f, -2.5f, 1);
                break;
            case 1:
                createPos = new Vector3(-0.66f, -2.5f, 1);
                break;
            case 2:
                createPos = new Vector3(0.7f, -2.5f, 1);
                break;
            case 3:
                createPos = new Vector3(2f, -2.5f, 1);
                break;

            case 4:
                createPos = new Vector3(-2f, -3.5f, 1);
                break;
            case 5:
                createPos = new Vector3(-0.66f, -3.5f, 1);
                break;
            case 6:
                createPos = new Vector3(0.7f, -3.5f, 1);
                break;
            case 7:
                createPos = new Vector3(2f, -3.5f, 1);
                break;
        }

        Vector3 tmpScale = this.transform.localScale;
        switch (blockNum)
        {
            case 201:
            case 202:
            case 203:
            case 204:
            case 205:
            case 206:
            case 207:
            case 208:
            case 209:
            case 210:
            case 212:
            case 214:
            case 215:
            case 216:
            case 217:
            case 218:
            case 219:
            case 220:
            case 221:
            case 222:
            case 223:
            case 224:
            case 225:
            case 226:
            case 227:
            case 228:
            case 229:
            case 230:
                tmpScale = new Vector3(0.4f, 0.4f);
                break;

            case 211:
                tmpScale = new Vector3(0.35f, 0.35f);
                break;

            case 213:
                tmpScale = new Vector3(0.5f, 0.5f);
                break;

            case 101:
            case 102:
            case 103:
            case 104:
            case 105:
            case 106:
            case 107:
            case 108:
            case 109:
            case 110:
            case 111:
            case 112:
            case 113:
            case 114:
            case 115:
            case 116:
            case 117:
            case 118:
            case 119:
            case 120:
            case 121:
            case 122:
            case 123:
            case 124:
            case 125:
            case 126:
            case 127:
            case 128:
            case 129:
            case 130:
            case 131:
            case 132:
            case 133:
            case 134:
            case 135:
            case 136:
            case 137:
            case 138:
                tmpScale = new Vector3(0.65f, 0.65f);
                break;

            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
            case 11:
            case 12:
            case 13:
            case 14:
            case 15:
            case 16:
            case 17:
            case 18:
            case 19:
            case 20:
            case 21:
            case 22:
                tmpScale = new Vector3(0.95f, 0.95f);
                break;
        }

        Debug.Log("blockName..." + num + "   " + blockNum);

        this.name = "block_" + num;
        // Chained assignment keeps the home slot equal to the spawn point.
        this.transform.position = initPosition = createPos;
        this.transform.rotation = Quaternion.Euler(0, 0, 0);
        this.transform.localScale = initScale = tmpScale;

        isFoundation = false;

        PolygonCollider2D col = GetComponent<PolygonCollider2D>();
        // A trigger collider lets tray blocks pass through each other while still reporting
        // overlaps to the trigger callbacks.
        col.isTrigger = true;
        this.gameObject.GetComponent<SpriteRenderer>().sortingOrder = ORDER_BLOCK;
    }

    /// <summary>
    /// posNum 1-15 lays out a grid of five columns 1.12 apart and three rows. rotate is a z angle
    /// in degrees.
    /// </summary>
    public void foundationBlockInit(int posNum, int rotate)
    {
        isFoundation = true;
        initScale = new Vector3(1, 1, 1f);
        transform.localScale = initScale;

        Vector3 createPos = this.transform.position;
        switch (posNum)
        {

            case 1:
                createPos = new Vector3(-2.24f, 1.35f, 1);
                break;

            case 2:
                createPos = new Vector3(-1.12f, 1.35f, 1);
                break;

            case 3:
                createPos = new Vector3(0.0f, 1.35f, 1);
                break;

            case 4:
                createPos = new Vector3(1.12f, 1.35f, 1);
                break;

            case 5:
                createPos = new Vector3(2.24f, 1.35f, 1);
                break;

            case 6:
                createPos = new Vector3(-2.24f, 0.35f, 1);
                break;

            case 7:
                createPos = new Vector3(-1.12f, 0.35f, 1);
                break;

            case 8:
                createPos = new Vector3(0.0f, 0.35f, 1);
                break;

            case 9:
                createPos = new Vector3(1.12f, 0.35f, 1);
                break;

            case 10:
                createPos = new Vector3(2.24f, 0.35f, 1);
                break;

            case 11:
                createPos = new Vector3(-2.24f, -0.75f, 1);
                break;

            case 12:
                createPos = new Vector3(-1.12f, -0.75f, 1);
                break;

            case 13:
                createPos = new Vector3(0.0f, -0.75f, 1);
                break;

            case 14:
                createPos = new Vector3(1.12f, -0.75f, 1);
                break;

            case 15:
                createPos = new Vector3(2.24f, -0.75f, 1);
                break;
        }
        // Applied after every case, including an unmatched posNum. Example: posNum 7 gives (-1.12,
        // 0.35), then y becomes 0.065.
        createPos = new Vector3(createPos.x, createPos.y - 0.285f, 1);

        this.name = "found_" + posNum;
        this.transform.position = initPosition = createPos;
        this.transform.rotation = Quaternion.Euler(0, 0, rotate);

        PolygonCollider2D col = GetComponent<PolygonCollider2D>();
        // Solid so that physics blocks can land on it.
        col.isTrigger = false;
        this.gameObject.GetComponent<SpriteRenderer>().sortingOrder = ORDER_FOUNDATION;
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame moves the block a seventh of its remaining offset, for example 0.7 to 0.6,
        // and snaps home once the x+y distance is at most 0.05. The snap also restores z to 1,
        // which the step sets to 0.
        if ((currentStatus & status.moveAnime) == status.moveAnime)
        {
            Vector3 difVec = new Vector3(transform.position.x - initPosition.x, transform.position.y - initPosition.y, 0);
            if (Mathf.Abs(difVec.x) + Mathf.Abs(difVec.y) <= 0.05)
            {
                currentStatus &= ~status.moveAnime;
                transform.position = initPosition;
            }
            else
            {
                transform.position = new Vector3(transform.position.x - difVec.x/7, transform.position.y - difVec.y/7, 0f);
            }
        }
        // Tray slots lie below y -2, so only the exact physics states may trigger game over.
        // GameOver is called on every frame the block stays out of bounds.
        if (Mathf.Abs(transform.position.x) >= 3.1f || transform.position.y <= -2f)
        {
            if (currentStatus == status.physicsMove || currentStatus == status.physicsStill)
            {
                GameObject creator = GameObject.Find("createBlock");
                createBlock createCmp = creator.GetComponent<createBlock>();
                createCmp.GameOver();
            }
        }
    }

    public void OnTouchDown()
    {
        // Rejects foundation pieces and blocks with any flag set, such as mid-rotation or still
        // easing home.
        if (isFoundation == true || currentStatus != status.none)    //着地しているブロックはクリックできない
        {
            return;
        }

        currentStatus |= status.touch;
        touchDownPosition = Input.mousePosition;
    }

    public void OnTouchDrag()
    {
        if (currentStatus != status.touch)    //タッチを始めたのがブロック上でないならドラッグ不能
        {
            return;
        }
        clickPosition = Input.mousePosition;

        // A 30-pixel x+y threshold keeps taps from moving the block. Past it, the block grows to
        // full size and follows the pointer, shifted up by a 5.6th of the screen height. The 10 is
        // the depth from the camera.
        if (Mathf.Abs(clickPosition.x - touchDownPosition.x) + Mathf.Abs(clickPosition.y - touchDownPosition.y) > 30)
        {
            transform.DOScale(new Vector3(1f, 1f), 0.05f);
            transform.position = Camera.main.ScreenToWorldPoint(new Vector3(clickPosition.x, clickPosition.y + Screen.height / 5.6f, 10f));
        }
    }

    public void OnTouchUp()
    {
        if (currentStatus != status.touch)  //touch状態でないならクリック/ドラッグできない
        {
            return;
        }
        clickPosition = Input.mousePosition;

        // Goes back to the slot if released with y+140 below a third of the screen height, if
        // overlapping, or if the scale never left initScale (a tap).
        if (clickPosition.y + 140 < Screen.height * 0.33 || isCollision == true || this.transform.localScale == initScale)
        {


            isCollision = false;
            Vector3 difVec = new Vector3(Mathf.Abs(transform.position.x - initPosition.x), Mathf.Abs(transform.position.y - initPosition.y), 0);
            // Moved less than 0.7 in x+y counts as a tap, so the block rotates 45 degrees.
            // Example: offsets 0.3 and 0.2 sum to 0.5, which rotates.
            if ((difVec.x + difVec.y) < 0.7f)
            {
                targetRotateAngle = transform.localEulerAngles.z + RotateAngle;
                // moveRotate stays set until the tween completes, which blocks a new OnTouchDown.
                currentStatus |= status.moveRotate;
                transform.DORotate(new Vector3(0f, 0f, targetRotateAngle), 0.05f).OnStepComplete(() =>
                {
                    currentStatus &= ~status.moveRotate;
                });
                Audio.Play();
            }



            currentStatus |= status.moveAnime;
            transform.DOScale(initScale, 0.05f);

            // Clearing touch stops further drag and trigger handling for this touch.
            currentStatus &= ~(status.touch);
        }
        else
        {
            //青線から外にいるので物理演算オン
            Rigidbody2D rb = GetComponent<Rigidbody2D>();
            // Otherwise the block falls under physics. physicsMove replaces all flags, and the
            // collider turns solid so it can land.
            if(rb != null)
            {
                rb.bodyType = RigidbodyType2D.Dynamic;
                currentStatus = status.physicsMove;
            }
            PolygonCollider2D col = GetComponent<PolygonCollider2D>();
            if(col != null)
            {
                col.isTrigger = false;
            }
        }
    }

    //別ブロックと衝突したら何もせずにとりあえず元の位置に戻す
    void OnTriggerEnter2D(Collider2D collision)
    {
        // Only a block being dragged marks overlap; it fades to half alpha over 0.2 s.
        if (isFoundation == true || currentStatus != status.touch)    //着地しているブロックと衝突しても何も起きない && タッチしていないと衝突無効
        {
            return;
        }
        isCollision = true;

        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        DOTween.ToAlpha(() => sprite.color, Color => sprite.color = Color, 0.5f, 0.2f);
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if (isFoundation == true || currentStatus != status.touch)    //着地しているブロックと衝突しても何も起きない && タッチしていないと衝突無効
        {
            return;
        }
        // Re-marks the overlap if isCollision was cleared while contact continued, for example by
        // a release.
        if (isCollision == false)
        {
            isCollision = true;

            SpriteRenderer sprite = GetComponent<SpriteRenderer>();
            DOTween.ToAlpha(() => sprite.color, Color => sprite.color = Color, 0.5f, 0.2f);
        }
    }

    /// <summary>
    /// Runs in any status and always restores full alpha.
    /// </summary>
    void OnTriggerExit2D(Collider2D coll)
    {
        //別ブロックから外れたら操作を有効に戻す
        isCollision = false;

        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        DOTween.ToAlpha(() => sprite.color, Color => sprite.color = Color, 1f, 0.2f);
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // Only the first contact of a falling block counts; later ones see physicsStill and
        // return.
        if (currentStatus != status.physicsMove)    //物理移動中でないなら判定不要
        {
            return;
        }
        currentStatus = status.physicsStill;

        StartCoroutine("ColCheck");

        if (GlobalParams.isSound)
        {
            AudioClip se = Resources.Load("Sound/se_put", typeof(AudioClip)) as AudioClip;
            // Each landing adds a new AudioSource to the block.
            AudioSource putSound = this.gameObject.AddComponent<AudioSource>();
            putSound.clip = se;
            putSound.Play();
        }
    }

    void OnCollisionExit2D(Collision2D coll)
    {
    }

    /// <summary>
    /// Waits half a second for the block to come to rest, then has the createBlock object recount
    /// blocks and moves this one to the foundation layer.
    /// </summary>
    IEnumerator ColCheck()
    {
        yield return new WaitForSeconds(0.5f);
        GameObject creator = GameObject.Find("createBlock");
        createBlock createCmp = creator.GetComponent<createBlock>();
        createCmp.BlockCountCheck();
        this.gameObject.GetComponent<SpriteRenderer>().sortingOrder = ORDER_FOUNDATION;
    }

}
