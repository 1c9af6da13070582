/*
 * Runs the in-game screen of the maze game. It resets the HUD and builds the current level, then
 * runs a once-per-second countdown that ends the round as a loss at zero. Pointer input becomes
 * either sub-maze swaps or camera movement. Short taps of under 0.2 s raycast into the scene: the
 * first tapped sub-maze is remembered and hidden, and the second starts a coroutine that swaps
 * their positions. Drags steer the camera by comparing the pointer with the drag start. Taps and
 * drags are ignored unless GameManager's gameState is Game, which ShowTimeGoOnAni sets and the
 * game-over panel changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace weldatix.qmaze
{   
    //游戏Panel类
    public class GamePanel : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IEndDragHandler, IDragHandler
    {
        //关卡文字
        public Text levelText;
        //剩余时间文字
        public Text remainTimeText;
        //协程
        private Coroutine timeGoOnCor;
        //当前关卡用时
        [HideInInspector]
        public float useTime;
        //剩余时间
        [HideInInspector]
        public float remindTime;
        //时间计时图标
        public Transform timeIconTra;
        //吃到金豆数Text
        public Text hitHuangDouCountText;
        /// <summary>
        /// Beans eaten this round. ShowGamePanel resets it to 0, and RefreshHitHuangDouCountText
        /// shows it against the level's pass target.
        /// </summary>
        [HideInInspector]
        public int hitHuangDouCount;
        //按钮位置列表（左右两个位置）
        public List<Transform> listControleButtonPos = new List<Transform>();
        //第一个选择点击的迷宫
        private QMazeMover mazeChoseFirst;
        //第二个选择点击的迷宫
        private QMazeMover mazeChoseSecond;
        //按下时间
        private float pointDownTime;
        //弹起时间
        private float pointUpTime;
        //拖曳起始位置
        private Vector2 dragStartPos;
        //拖曳目标位置
        private Vector2 dragTargetPos;
        //转换子迷宫的协程
        private Coroutine changeChildMazeCor;
        //是否正在替换子块位置
        public bool isChangePosIng;
        //按钮组Go
        public GameObject playButtonsGo;
        /// <summary>
        /// Root of the countdown display. ShowGamePanel and StopTimeGoOnAni hide it, and only
        /// TimeGoOnAni shows it again when the clock starts.
        /// </summary>
        public GameObject remainTimeGo;
        //视角滑动条
        public Slider viewSlider;
        //滑动条位置列表(两个位置，右手左手)
        public List<Transform> listViewSliderPos;

        void Start() {

        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// 显示游戏界面
        /// </summary>
        public void ShowGamePanel()
        {
            //隐藏操作按钮
            playButtonsGo.SetActive(false);
            //隐藏剩余时间倒计时
            remainTimeGo.SetActive(false);
            //初始化操作按钮位置
            InitCaoZuoButtonPos();
            // The other four panels are hidden so only the game screen shows. The play buttons and
            // timer hidden above stay hidden until the countdown begins.
            this.gameObject.SetActive(true);
            GameManager.gameManagerInstace.startPanel.gameObject.SetActive(false);
            GameManager.gameManagerInstace.levelChosePanel.gameObject.SetActive(false);
            GameManager.gameManagerInstace.gameoverPanel.gameObject.SetActive(false);
            GameManager.gameManagerInstace.settingPanel.gameObject.SetActive(false);

            // Zoom is reset to 5 on each level start. The slider is then set from the camera so
            // both agree; OnViewSliderDrag writes in the other direction.
            GameManager.gameManagerInstace.gameController.mazeCamera.userZoom = 5f;
            viewSlider.value = GameManager.gameManagerInstace.gameController.mazeCamera.userZoom;
            
            // InitMazeSize runs before generateCurrentLevel builds the level.
            GameManager.gameManagerInstace.gameController.InitMazeSize();
            GameManager.gameManagerInstace.gameController.generateCurrentLevel();
            // The level label follows CommonDefine.isChinese and shows
            // CommonDefine.playLevelCount, which GameoverPanel advances for the next level.
            if (!CommonDefine.isChinese)
            {
                levelText.text = "Level: " + CommonDefine.playLevelCount;
            }
            else
            {
                levelText.text = "关卡: " + CommonDefine.playLevelCount;
            }

            // The bean count restarts at zero and the label is redrawn at once, e.g. "0 / 8" for a
            // level whose pass target is 8.
            hitHuangDouCount = 0;
            RefreshHitHuangDouCountText();
        }

        /// <summary>
        /// 初始化操作按钮位置
        /// </summary>
        public void InitCaoZuoButtonPos()
        {
            // Right-handed puts the control buttons at anchor 1 and the zoom slider at slider
            // anchor 0; left-handed swaps both, so each list needs at least two entries.
            if (GameManager.gameManagerInstace.isXiGuanRightHand)
            {
                // Changing the parent keeps the world position, so localPosition is zeroed to snap
                // the group onto its anchor.
                playButtonsGo.transform.parent = listControleButtonPos[1];
                playButtonsGo.transform.localPosition = Vector3.zero;

                // The slider's parent is moved, not the slider itself, so its whole container
                // travels with it.
                viewSlider.transform.parent.parent = listViewSliderPos[0];
                viewSlider.transform.parent.localPosition = Vector3.zero;

            }
            else
            {
                playButtonsGo.transform.parent = listControleButtonPos[0];
                playButtonsGo.transform.localPosition = Vector3.zero;

                viewSlider.transform.parent.parent = listViewSliderPos[1];
                viewSlider.transform.parent.localPosition = Vector3.zero;
            }
        }

        /// <summary>
        /// 主页按钮点击
        /// </summary>
        public void OnHomeButtonClick()
        {
            GameManager.gameManagerInstace.audioManager.PlaybuttonAudio();
            // The countdown is stopped first so it can't end the round as a loss after the player
            // has left. Then the start screen and an ad are shown.
            StopTimeGoOnAni();
            GameManager.gameManagerInstace.startPanel.ShowStartPanel();
            GameManager.gameManagerInstace.ShowChayeAds();
        }

        /// <summary>
        /// 开始倒计时
        /// </summary>
        public void ShowTimeGoOnAni()
        {
            // Any running countdown is stopped before a new one starts, so two coroutines never
            // tick the same clock. Because TimeGoOnAni reloads the full limit, calling this again
            // (e.g. after a rewarded ad) restarts the time from the top.
            if (timeGoOnCor != null)
            {
                StopCoroutine(timeGoOnCor);
            }
            timeGoOnCor = StartCoroutine(TimeGoOnAni());
            // Setting the state to Game is what lets OnPointerUp, OnBeginDrag and OnDrag respond.
            GameManager.gameManagerInstace.gameState = enGameStatus.Game;

            GameManager.gameManagerInstace.gameController.player.ChangePlayerParent();
        }

        /// <summary>
        /// 中途停止倒计时
        /// </summary>
        public void StopTimeGoOnAni()
        {
            // Buttons and timer are hidden only if a countdown has been started at least once.
            if (timeGoOnCor != null)
            {
                playButtonsGo.SetActive(false);
                remainTimeGo.SetActive(false);
                StopCoroutine(timeGoOnCor);
            }
        }

        /// <summary>
        /// 倒计时协程
        /// </summary>
        /// <returns></returns>
        IEnumerator TimeGoOnAni()
        {
            // Each run starts from the level's full time limit and zeroes the elapsed time, so
            // both counters restart whenever this coroutine is restarted.
            remindTime = GameManager.gameManagerInstace.gameController.glcd.levelTimeLimit;
            useTime = 0f;
            remainTimeText.text = remindTime.ToString();
            // DOKill removes earlier tweens on the icon so restarts don't stack rotations.
            // Starting at -45°, a yoyo rotation of +90° over 1 s swings it between -45° and +45°
            // forever.
            timeIconTra.transform.DOKill();
            timeIconTra.transform.localRotation = Quaternion.Euler(0f, 0f, -45f);
            timeIconTra.transform.DOBlendableRotateBy(new Vector3(0f, 0f, 90f), 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            GameManager.gameManagerInstace.audioManager.PlayGameStartAudio();
            // The play buttons and timer appear only now, when the countdown actually begins.
            playButtonsGo.SetActive(true);
            remainTimeGo.SetActive(true);
            while (true)
            {
                // There is one tick per second: remaining time drops by 1 and elapsed time grows
                // by 1. With a 60 s limit the loop exits after 60 ticks with remindTime 0 and
                // useTime 60, which GameoverPanel reports as time used. Even a limit of 0 waits
                // one second before ending.
                yield return new WaitForSeconds(1f);
                remindTime--;
                useTime++;
                remainTimeText.text = remindTime.ToString();
                if (remindTime <= 0f)
                {
                    break;
                }
            }
            // Running out of time only ever reports a loss on this path.
            GameManager.gameManagerInstace.isWin = false;//挑战失败
            GameManager.gameManagerInstace.DoGameOver();
        }

        /// <summary>
        /// 刷新金豆数量
        /// </summary>
        public void RefreshHitHuangDouCountText()
        {
            // Shows eaten beans over the level's pass target, e.g. "3 / 10".
            hitHuangDouCountText.text = hitHuangDouCount + " / " + GameManager.gameManagerInstace.gameController.glcd.huangDouCountPassLevel;
        }

        /// <summary>
        /// 当手指按下时
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerDown(PointerEventData eventData)
        {
            // The press time is kept so OnPointerUp can tell a tap from a hold or drag.
            pointDownTime = Time.time;
        }

        /// <summary>
        /// 当手指抬起时
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerUp(PointerEventData eventData)
        {
            // Tapping to swap sub-mazes works only during play, and never in the standard mode.
            if ((GameManager.gameManagerInstace.gameState != enGameStatus.Game) || (GameManager.gameManagerInstace.gameModle == enGameModle.ModleStandard))
            {
                return;
            }

            // A press longer than 0.2 s, e.g. down at 5.00 and up at 5.35, counts as a hold or
            // drag and does no raycast.
            pointUpTime = Time.time;
            //如果按下到弹起之间超过0.2秒则不进行射线检测
            if (pointUpTime - pointDownTime > 0.2f)
            {
                return;
            }

            // 根据鼠标点击位置发射射线
            Ray screenRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            // The ray starts from Camera.main at Input.mousePosition, not from the event data.
            RaycastHit hit;

            // 如果射线与平面碰撞
            if (Physics.Raycast(screenRay, out hit))
            {
                // Hits on the player are ignored, as are hits whose parent or grandparent is
                // tagged BaseMazeEngine. The same parent-then-grandparent lookup is used below
                // because a tapped collider may sit one or two levels under its sub-maze root.
                if ((hit.transform.tag == "Player") || (hit.collider.transform.parent.tag == "BaseMazeEngine") || (hit.collider.transform.parent.parent.tag == "BaseMazeEngine"))
                {
                    return;
                }

                // First selection: the QMazeMover on the MazeEngine-tagged parent or grandparent
                // is remembered and hidden, and isChangePosIng marks a swap in progress.
                if (mazeChoseFirst == null)
                {
                    if (hit.collider.transform.parent.tag == "MazeEngine")
                    {
                        mazeChoseFirst =  hit.collider.transform.parent.GetComponent<QMazeMover>();
                        mazeChoseFirst.hide();
                        isChangePosIng = true;
                    }
                    else if (hit.collider.transform.parent.parent.tag == "MazeEngine")
                    {
                        mazeChoseFirst = hit.collider.transform.parent.parent.GetComponent<QMazeMover>();
                        mazeChoseFirst.hide();
                        isChangePosIng = true;
                    }
                }
                else if ((mazeChoseFirst != null) && (mazeChoseSecond == null))
                {
                    // A second selection is taken only while the first is set and the second is
                    // empty. While the swap coroutine runs both are set, so further taps select
                    // nothing until it clears them. Tapping the same sub-maze twice makes both
                    // references equal, and the swap leaves it in place.
                    if (hit.collider.transform.parent.tag == "MazeEngine")
                    {
                        mazeChoseSecond = hit.collider.transform.parent.GetComponent<QMazeMover>();
                    }
                    else if (hit.collider.transform.parent.parent.tag == "MazeEngine")
                    {
                        mazeChoseSecond = hit.collider.transform.parent.parent.GetComponent<QMazeMover>();
                    }

                    // If the second tap hit no MazeEngine object, the first selection stays and
                    // waits for another tap.
                    if (mazeChoseSecond != null)
                    {
                        mazeChoseSecond.hide();
                        StartCoroutine(ChangeChildMazeAni(mazeChoseFirst, mazeChoseSecond));
                    }
                }

                // Vibration fires on any hit that passed the filter above, even if nothing was
                // selected.
                if (GameManager.gameManagerInstace.isVibrateOn)
                {
                    Handheld.Vibrate();
                }

                Debug.Log(hit.collider.transform.parent.gameObject.name);  // 获取碰撞到的物体（CW_小迷宫类）
            }
        }

        IEnumerator ChangeChildMazeAni(QMazeMover maze1, QMazeMover maze2)
        {
            // The 0.3 s wait comes before positions change. World positions are then exchanged
            // through a temporary copy.
            yield return new WaitForSeconds(0.3f);
            Vector3 pos1 = maze1.transform.position;
            maze1.transform.position = maze2.transform.position;
            maze2.transform.position = pos1;
            // The player goal is recomputed right after the swap, and then both sub-mazes are
            // shown again.
            GameManager.gameManagerInstace.gameController.RefreshPlayerGoal();
            maze1.show();
            maze2.show();

            // After one more second the player is set again at its own current position. Only then
            // are the selections and isChangePosIng reset, which allows a new selection.
            yield return new WaitForSeconds(1f);
            GameManager.gameManagerInstace.gameController.player.setPosition(GameManager.gameManagerInstace.gameController.player.transform.position);
            mazeChoseFirst = null;
            mazeChoseSecond = null;
            isChangePosIng = false;
        }

        /// <summary>
        /// 开始拖曳
        /// </summary>
        /// <param name="eventData"></param>
        public void OnBeginDrag(PointerEventData eventData)
        {
            if (GameManager.gameManagerInstace.gameState != enGameStatus.Game)
            {
                return;
            }

            // The drag origin is fixed here, and every OnDrag measures from it.
            dragStartPos = Input.mousePosition;
            // The camera stays still until OnDrag sees the pointer move far enough.
            GameManager.gameManagerInstace.gameController.mazeCamera.setCameraMoveMode(enCameraMoveModle.Null);
        }

        /// <summary>
        /// 拖曳过程中
        /// </summary>
        /// <param name="eventData"></param>
        public void OnDrag(PointerEventData eventData)
        {
            if (GameManager.gameManagerInstace.gameState != enGameStatus.Game)
            {
                return;
            }

            dragTargetPos = Input.mousePosition;
            // The offset is measured from the drag start, not the last frame, so the camera keeps
            // moving as long as the finger stays more than 5 pixels away along the stronger axis.
            Vector2 moveDrection = dragTargetPos - dragStartPos;
            Debug.Log("moveDrection = " + moveDrection);
            // The larger axis wins, and ties go horizontal. For example, offset (12, -8) gives
            // MoveRight and (-3, 9) gives MoveForward. Offset (4, 2) falls within the 5-pixel dead
            // zone, so no call is made and the previous mode stays.
            if (Mathf.Abs(moveDrection.x) >= Mathf.Abs(moveDrection.y))
            {
                if (moveDrection.x > 5f)
                {
                    GameManager.gameManagerInstace.gameController.mazeCamera.setCameraMoveMode(enCameraMoveModle.MoveRight);
                    return;
                }
                else if (moveDrection.x < -5f)
                {
                    GameManager.gameManagerInstace.gameController.mazeCamera.setCameraMoveMode(enCameraMoveModle.MoveLeft);
                    return;
                }
            }
            else
            {
                if (moveDrection.y > 5f)
                {
                    GameManager.gameManagerInstace.gameController.mazeCamera.setCameraMoveMode(enCameraMoveModle.MoveForward);
                    return;
                }
                else if (moveDrection.y < -5f)
                {
                    GameManager.gameManagerInstace.gameController.mazeCamera.setCameraMoveMode(enCameraMoveModle.MoveBack);
                    return;
                }
            }
        }

        /// <summary>
        /// 拖曳结束
        /// </summary>
        /// <param name="eventData"></param>
        public void OnEndDrag(PointerEventData eventData)
        {
            // This runs regardless of game state, so the camera always stops when a drag ends.
            dragStartPos = Input.mousePosition;
            GameManager.gameManagerInstace.gameController.mazeCamera.setCameraMoveMode(enCameraMoveModle.Null);
        }

        /// <summary>
        /// 视野滑动条在拖动
        /// </summary>
        public void OnViewSliderDrag()
        {
            // Moving the slider switches the camera to its up-and-down mode and feeds the slider
            // value straight in as zoom.
            GameManager.gameManagerInstace.gameController.mazeCamera.cameraMoveModle = enCameraMoveModle.MoveUpAndDown;
            GameManager.gameManagerInstace.gameController.mazeCamera.userZoom = viewSlider.value;
        }
    }
}
