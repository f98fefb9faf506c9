using UnityEngine;

public class CameraScale : MonoBehaviour
{
    [Header("Values Needed")]
    [Tooltip("Position of the camera on the Z axis")]
    [SerializeField] private float cameraOffset;
    [Tooltip("The height and width of the screen")]
    [SerializeField] private float aspectRatio = 0.6f;
    [Tooltip("Generate space around the object")]
    [SerializeField] private float padding = 2f;
    [Tooltip("This is a float to set the Y of the camera")]
    [Range (0, 1)]
    [SerializeField] private float YAxisOffset;
    Board board;
    // Start is called before the first frame update
    void Start()
    {
        //to see if the board was populated in succession before setup
        board = FindObjectOfType<Board>();
        if (board != null)
        {
            // Width minus one and height minus one centre the view on the piece grid whose cells
            // start at zero.
            RepositionCamera(board.width - 1, board.height - 1);
        }
    }
    void RepositionCamera(float x, float y)
    {
        //how to reposition the camera
        Vector3 tempPosition = new Vector3(x / 2, y / 2 + YAxisOffset, cameraOffset);
        transform.position = tempPosition;

        if(board.width >= board.height)
        {
            // Integer division: a width of 7 gives 3, so with padding 2 and ratio 0.6 the size is
            // 5 divided by 0.6, about 8.33.
            Camera.main.orthographicSize = (board.width / 2 + padding) / aspectRatio;
        }
        else
        {
            Camera.main.orthographicSize = board.height / 2 + padding;
        }
    }
}
