/*
 * Draws a crosshair with GL immediate calls after its camera renders: four line segments around a
 * gap and a filled 16-point circle, both sized by currentAccuracy. The transform's position is
 * used as a viewport-space point, which is why (0.5, 0.5) is the screen centre. Update eases
 * currentAccuracy between its unscoped and scoped values after Zoom or Unzoom and rebuilds the
 * vertex arrays every frame. Begin must run once the duel scene exists, since it aligns the
 * crosshair with the scene's front-sight centre.
 */
using UnityEngine;

public class Crosshair : HNBaseBehaviour{
    public float accuracyScoped;

    public Material lineMaterial;
    public float currentAccuracy;

    public string revolverShakeAnimation = "crosshairShake";
    public string shotgunShakeAniamtion = "shotgunCrosshairShake";
    public string rifleAimFireShakeAnimation = "rifleAimFireLeverCrosshairShake";
    public string rifleFireShakeAnimation = "rifleFireCrosshairShake";

    public float accuracyUnscoped = 50f;
    public float crosshairWidth = 0.08f;
    public float scopeDuration = 0.5f;
    public float crosshairDuration = 18f;

    private Vector2[] linePoints;
    private Vector2[] circlePoints;

    public bool isScope;
    private bool drawLines;
    private bool drawInnerCircle;
    private int animateDirection;
    private float animateStart;
    private float nearClip;
    private Vector3 offset;
    private Color curCircleColor = DEFAULT_CIRCLE;
    private Color curLineColor = DEFAULT_LINE;
    private float yOffset = -0.04f;
    public Vector3 centerPos = new Vector3(0, 0, 0);
    public bool stopPostRender = false;

    private static Color RED_CIRCLE = new Color(1f, 0.0f, 0.0f, 0.4f);
    private static Color RED_LINE = new Color(1f, 0.0f, 0f);
    private static Color DEFAULT_CIRCLE = new Color(1f, 1f, 1f, 0.4f);
    private static Color DEFAULT_LINE = new Color(0, 0, 0);

    public void Start()
    {
        nearClip = this.camera.nearClipPlane + 0.01f;
        CacheReferences();
        linePoints = new Vector2[8];
        circlePoints = new Vector2[16];
        currentAccuracy = accuracyUnscoped;
    }

    public override void Begin()
    {
        // The scene's screen-space centre is converted to viewport units so its height can be
        // compared with this transform's viewport position. The difference is added to yOffset,
        // which starts at -0.04, rather than replacing it.
        Vector3 frontSightCenterScreenPos = DuelManager.duelScene.crosshairCenterPos;
        //canculate theoffest between crosshair and aim object
        yOffset += (cameraRef.ScreenToViewportPoint(frontSightCenterScreenPos).y
                    - transformRef.position.y);
        centerPos = cameraRef.ViewportToScreenPoint(new Vector3(
            transformRef.position.x, transformRef.position.y + yOffset, nearClip));        

        CalculateVertexes();
    }

    public void OnDestroy()
    {
        lineMaterial = null;
    }

    private void CalculateVertexes()
    {
        float outer = crosshairWidth;
        // Accuracy is a percentage of crosshairWidth: at 50 with width 0.08, inner is 0.04, so the
        // lines run from 0.04 to 0.08 and the circle radius is 0.03.
        float inner = (currentAccuracy / 100f) * crosshairWidth;

        UpdateVertexes(outer, inner);
    }

    private void UpdateVertexes(float outer, float inner)
    {
        // Vertical lengths are multiplied by the pixel aspect so that, in the 0..1 orthographic
        // space, they appear as long as horizontal ones.
        float aspect = this.camera.pixelWidth / this.camera.pixelHeight;

        // Lines
        if (isScope || inner + 0.01f > outer)
        {
            // Lines are dropped when scoped or when the gap is under 0.01: accuracy 90 gives inner
            // 0.072, and 0.082 exceeds 0.08.
            drawLines = false;
        }
        else
        {
            drawLines = true;

            // Consecutive pairs form the left, top, right and bottom segments for GL.LINES.
            linePoints[0] = new Vector2(-outer, yOffset);
            linePoints[1] = new Vector2(-inner, yOffset);
            linePoints[2] = new Vector2(0f, (outer * aspect) + yOffset);
            linePoints[3] = new Vector2(0f, (inner * aspect) + yOffset);
            linePoints[4] = new Vector2(outer, 0f + yOffset);
            linePoints[5] = new Vector2(inner, 0f + yOffset);
            linePoints[6] = new Vector2(0f, -(outer * aspect) + yOffset);
            linePoints[7] = new Vector2(0f, -(inner * aspect) + yOffset);
        }

        // Circle
        float radius = inner - 0.01f;

        // At width 0.08, the circle disappears once accuracy falls to 12.5 or below.
        if (radius <= 0)
        {
            drawInnerCircle = false;
        }
        else
        {
            drawInnerCircle = true;
            float arc = (2f * Mathf.PI) / circlePoints.Length;
            float theta = 0f;

            for (int i = 0; i < circlePoints.Length; i++)
            {
                // Starting at theta 0 puts the first point straight above the centre, and the
                // points then go clockwise.
                circlePoints[i] = new Vector2(radius * Mathf.Sin(theta), (radius * Mathf.Cos(theta)) * aspect + yOffset);
                theta += arc;
            }
        }
    }

    private void UpdateColor(Color lineColor, Color circleColor)
    {
        curCircleColor = circleColor;
        curLineColor = lineColor;
    }

    public void ChangeToRedColor()
    {
        UpdateColor(RED_LINE, RED_CIRCLE);
    }

    public void ChangeToDefaultColor()
    {
        UpdateColor(DEFAULT_LINE, DEFAULT_CIRCLE);
    }

    public void OnPostRender()
    {
        // Setting stopPostRender hides the crosshair without destroying it.
        if (stopPostRender) return;
        Vector3 pos = transformRef.position;

        GL.PushMatrix();
        lineMaterial.SetPass(0);
        GL.LoadOrtho();

        if (drawLines)
        {
            Vector3[] lps = new Vector3[linePoints.Length];

            for (int i = 0; i < linePoints.Length; i++)
            {
                lps[i] = new Vector3(linePoints[i].x, linePoints[i].y, nearClip) + pos;
            }

            GL.Begin(GL.LINES);
            GL.Color(curLineColor);
            foreach (Vector3 v in lps)
            {
                GL.Vertex3(v.x, v.y, v.z);
            }
            GL.End();
        }

        if (drawInnerCircle)
        {
            Vector3[] cps = new Vector3[circlePoints.Length];

            for (int i = 0; i < circlePoints.Length; i++)
            {
                cps[i] = new Vector3(circlePoints[i].x, circlePoints[i].y, nearClip) + pos;
            }

            //push down 
            float down = pos.y + yOffset;

            // The fan's centre uses the same yOffset as the circle points, so it sits in the
            // middle of the circle.
            GL.Begin(GL.TRIANGLES);
            GL.Color(curCircleColor);
            for (int i = 0; i < cps.Length - 1; i++)
            {
                GL.Vertex3(pos.x, down, pos.z);
                GL.Vertex3(cps[i].x, cps[i].y, cps[i].z);
                GL.Vertex3(cps[i + 1].x, cps[i + 1].y, cps[i + 1].z);
            }

            // The closing triangle joins the last point back to the first.
            GL.Vertex3(transform.position.x, down, nearClip);
            GL.Vertex3(cps[cps.Length - 1].x, cps[cps.Length - 1].y, cps[cps.Length - 1].z);
            
            GL.Vertex3(cps[0].x, cps[0].y, cps[0].z);
            GL.End();
        }

        GL.PopMatrix();
    }

    public void Update()
    {
        if (animateDirection != 0)
        {
            // Mathf.Lerp clamps t, so accuracy settles on its target; with scopeDuration 0.5, a
            // frame 0.25 s after Zoom gives the midpoint.
            float t = (Time.time - animateStart) / scopeDuration;

            if (animateDirection == 1)
            {
                currentAccuracy = Mathf.Lerp(accuracyUnscoped, accuracyScoped, t);
            }
            else if (animateDirection == -1)
            {
                currentAccuracy = Mathf.Lerp(accuracyScoped, accuracyUnscoped, t);
            }

            // Animation stops only after t passes 1, so the last animated frame has already been
            // clamped to the end value.
            if (t > 1)
            {
                animateDirection = 0;
            }
        }
        CalculateVertexes();
    }

    public void Shake(string weaponType, bool isAiming)
    {
        // Uzi shots don't shake the crosshair; any type not listed falls back to the revolver
        // shake.
        if (weaponType == "Shotgun")
        {
            animation.Play(shotgunShakeAniamtion);
        }
        else if (weaponType == "Rifle")
        {
            if (isAiming)
            {
                animation.Play(rifleAimFireShakeAnimation);
            }
            else
            {
                animation.Play(rifleFireShakeAnimation);
            }
        }
        else if (weaponType != "Uzi")
        {
            animation.Play(revolverShakeAnimation);
        }
    }

    public void Zoom()
    {
        animateDirection = 1;
        animateStart = Time.time;
    }

    public void Unzoom()
    {
        animateDirection = -1;
        animateStart = Time.time;
    }

    public Vector3 GetTheCenterPos()
    {
        // Turns the viewport position plus yOffset into screen pixels, with nearClip as depth, and
        // caches the result in centerPos.
        centerPos = cameraRef.ViewportToScreenPoint(new Vector3(
            transformRef.position.x, transformRef.position.y + yOffset, nearClip));
        return centerPos;
    }

    public void MoveToRandomPosition(float maxRadius, float time)
    {
        // Each step is up to a fifth of maxRadius, at an angle within WeaponUzi.angle around
        // straight up. Offsets accumulate, so repeated calls drift the crosshair, and a maxRadius
        // of zero or less returns it to the centre.
        float rad = Random.Range(0, maxRadius / 5f);
        float angle = Random.Range(90f - WeaponUzi.angle / 2, 90f + WeaponUzi.angle / 2) * Mathf.PI / 180;
        if (maxRadius > 0)
        {
            offset += new Vector3(Mathf.Cos(angle) * rad, Mathf.Sin(angle) * rad);
        }
        else
        {
            offset = Vector3.zero;
        }
        Vector3 moveEnd = offset + new Vector3(0.5f, 0.5f);

        iTween.MoveTo(gameObject, moveEnd, time);
    }
}
