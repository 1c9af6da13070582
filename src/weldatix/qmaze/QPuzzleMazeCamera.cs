/*
 * Moves the camera every frame by its move mode. It follows the ball at userZoom above it, slides
 * at 5 units per second along x or z for the drag modes, or only matches height in MoveUpAndDown.
 */
using UnityEngine;

namespace weldatix.qmaze
{
    //迷宫摄像机
    public class QPuzzleMazeCamera : MonoBehaviour
    {
        //摄像机在迷宫上方的高度（视野滑动条）
        public float userZoom = 5f;
        //摄像机移动模式
        public enCameraMoveModle cameraMoveModle;
        //拖曳时的移动速度
        const float moveSpeed = 5f;

        public void setCameraMoveMode(enCameraMoveModle cameraMoveModle)
        {
            this.cameraMoveModle = cameraMoveModle;
        }

        void Update()
        {
            Vector3 pos = transform.position;
            Vector3 playerPos = GameManager.gameManagerInstace.gameController.player.transform.position;
            // Scaled by frame time: a 0.02-second frame slides 0.1 units.
            float step = moveSpeed * Time.deltaTime;
            switch (cameraMoveModle)
            {
                case enCameraMoveModle.FollowPlayer:
                    pos = new Vector3(playerPos.x, playerPos.y + userZoom, playerPos.z);
                    break;
                case enCameraMoveModle.MoveLeft:
                    pos.x -= step;
                    break;
                case enCameraMoveModle.MoveRight:
                    pos.x += step;
                    break;
                case enCameraMoveModle.MoveForward:
                    pos.z += step;
                    break;
                case enCameraMoveModle.MoveBack:
                    pos.z -= step;
                    break;
                case enCameraMoveModle.MoveUpAndDown:
                    // Keeps x and z and only sets the height, so a new zoom applies without moving
                    // the view across the maze.
                    pos.y = playerPos.y + userZoom;
                    break;
            }
            // Null, and any mode not listed, writes back the unchanged position.
            transform.position = pos;
        }
    }
}
