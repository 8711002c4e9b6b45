/*
 * Each frame, puts the camera on the player, shifted 10 units toward −z. If a region box overlaps
 * a layer 3 collider, the first such region in the array clamps or pins that position axis by
 * axis. With no overlapping region, the camera simply follows. The half-view size in world units
 * is the PixelPerfectCamera reference resolution over assets PPU, read once in Start. Regions are
 * also drawn as coloured wire boxes while the object is selected.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

/// <summary>
/// A world-space box given by centre Pos and full Size. On each axis the camera is either kept
/// inside the box or pinned to that axis's lock coordinate.
/// </summary>
[System.Serializable]
public class CameraRegion
{
    public Vector2 Pos;
    public Vector2 Size;
    public bool XIsLock;
    public float LockXPos;
    public bool YIsLock;
    public float LockYPos;
    public Color ArrayGizmoColor;
}
public class CameraMoveMent : MonoBehaviour
{
    [SerializeField] CameraRegion[] MovementLimitArray;
    /// <summary>
    /// Cleared every frame and set by any overlapping region, so the plain follow after the loop
    /// runs only outside every region.
    /// </summary>
    bool IsInArray = new bool();

    [SerializeField] GameObject Player;
    Vector3 CameraPos;
    Vector2 CameraSize;
    float CameraPixelPer;
    float PPU;

    void Start()
    {
        CameraPos = transform.position;

        float RefResolutionX = GetComponent<PixelPerfectCamera>().refResolutionX;
        float RefResolutionY = GetComponent<PixelPerfectCamera>().refResolutionY;

        CameraSize = new Vector2(RefResolutionX, RefResolutionY);
        CameraPixelPer = GetComponent<PixelPerfectCamera>().pixelRatio;
        PPU = GetComponent<PixelPerfectCamera>().assetsPPU;
    }

    void Update()
    {

        IsInArray = false;
        for (int i = 0; i < MovementLimitArray.Length; ++i)
        {
            // Tests the unrotated region box for any collider on layer 3 only. A region is active
            // whenever such a collider is inside it, not only the Player object.
            if (Physics2D.OverlapBox(
                MovementLimitArray[i].Pos,
                MovementLimitArray[i].Size,
                0,
                1 << 3))
            {

                IsInArray = true;
                CameraPos = Player.transform.position + Vector3.back * 10;

                if (MovementLimitArray[i].XIsLock == false)
                {
                    // For example, 320 reference pixels at 16 PPU gives a half-width of 10. A
                    // region at Pos.x 20 with Size.x 40 starts at 0. A centre of 3 puts the left
                    // edge at −7, so the shift is +7 and the centre becomes 10.
                    if (CameraPos.x - ((CameraSize.x * 0.5f) / PPU) < MovementLimitArray[i].Pos.x - (MovementLimitArray[i].Size.x * 0.5f))
                    {
                        float value = MovementLimitArray[i].Pos.x - (MovementLimitArray[i].Size.x * 0.5f) - (CameraPos.x - ((CameraSize.x * 0.5f) / PPU));
                        CameraPos.x += value;
                    }
                    // This runs after the left check, so when a region is narrower than the view,
                    // the right edge wins and the view overhangs the region on the left.
                    if (CameraPos.x + ((CameraSize.x * 0.5f) / PPU) > MovementLimitArray[i].Pos.x + (MovementLimitArray[i].Size.x * 0.5f))
                    {
                        float value = MovementLimitArray[i].Pos.x + (MovementLimitArray[i].Size.x * 0.5f) - (CameraPos.x + ((CameraSize.x * 0.5f) / PPU));
                        CameraPos.x += value;
                    }
                }
                else if (MovementLimitArray[i].XIsLock == true)
                {
                    CameraPos.x = MovementLimitArray[i].LockXPos;
                }

                if (MovementLimitArray[i].YIsLock == false)
                {
                    if (CameraPos.y - ((CameraSize.y * 0.5f) / PPU) < MovementLimitArray[i].Pos.y - (MovementLimitArray[i].Size.y * 0.5f))
                    {
                        float AddPos = MovementLimitArray[i].Pos.y - (MovementLimitArray[i].Size.y * 0.5f) - (CameraPos.y - ((CameraSize.y * 0.5f) / PPU));

                        CameraPos.y += AddPos;
                    }
                    if (CameraPos.y + ((CameraSize.y * 0.5f) / PPU) > MovementLimitArray[i].Pos.y + (MovementLimitArray[i].Size.y * 0.5f))
                    {
                        float AddPos = MovementLimitArray[i].Pos.y + (MovementLimitArray[i].Size.y * 0.5f) - (CameraPos.y + ((CameraSize.y * 0.5f) / PPU));

                        CameraPos.y += AddPos;
                    }
                    // Both Y branches leave the loop, so earlier array entries take priority
                    // wherever regions overlap.
                    break;
                }
                else if(MovementLimitArray[i].YIsLock == true)
                {
                     //대충 y값이 고정되서 y축 끝에 도달했을 때 움직이지 못하게 하는 코드
                    CameraPos.y = MovementLimitArray[i].LockYPos;
                    break;
                }
            }
        }
        if (!IsInArray)
        {
            CameraPos = Player.transform.position + Vector3.back * 10;
        }
        transform.position = CameraPos;
    }

    private void OnDrawGizmosSelected()
    {
        if (MovementLimitArray.Length <= 0)
        {
            return;
        }
        else if (MovementLimitArray.Length > 0)
        {
            for (int i = 0; i < MovementLimitArray.Length; ++i)
            {
                Gizmos.color = MovementLimitArray[i].ArrayGizmoColor;
                Gizmos.DrawWireCube(MovementLimitArray[i].Pos, MovementLimitArray[i].Size);
            } 
        }
    }
}
