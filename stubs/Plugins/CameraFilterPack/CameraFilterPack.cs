// Stand-in for the Camera Filter Pack image effects (CameraFilterPack_*): camera behaviours that keep the values the
// game sets; no image is rendered. Contrast 1 is the unchanged picture.
using UnityEngine;

public class CameraFilterPack_TV_Chromatical : MonoBehaviour { }

public class CameraFilterPack_TV_ChromaticalStatic : MonoBehaviour { }

public class CameraFilterPack_FX_Glitch1 : MonoBehaviour { }

public class CameraFilterPack_Color_GrayScale : MonoBehaviour { }

public class CameraFilterPack_Distortion_ShockWave : MonoBehaviour { }

public class CameraFilterPack_Distortion_Wave_Horizontal : MonoBehaviour { }

public class CameraFilterPack_Blur_Radial : MonoBehaviour
{
    public float Intensity;
}

public class CameraFilterPack_Color_Contrast : MonoBehaviour
{
    public float Contrast = 1f;
}
