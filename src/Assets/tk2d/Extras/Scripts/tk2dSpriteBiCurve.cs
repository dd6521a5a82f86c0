/*
 * Builds a vertical curtain of coloured mesh bars whose top edge follows a sine curve, and scrolls
 * it sideways every frame. Build checks that the dimensions are positive and then calls
 * CleanCreateBars, which destroys all child objects and samples numPoints columns spaced
 * xIncrement apart. It then creates one tk2dBiCurveBar for each pair of neighbouring columns, kept
 * left to right in bars. Update calls RebuildCurveAfterMove, which shifts every bar by moveSpeed
 * times deltaTime. When the accumulated offset passes one xIncrement, it destroys the bar at one
 * end and AddNewBar builds a replacement at the other end, reusing the edge vertices kept in
 * lastPoints.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
[ExecuteInEditMode]
[AddComponentMenu("2D Toolkit/tk2dSpriteBiCurve")]
public class tk2dSpriteBiCurve : MonoBehaviour
{
	public tk2dSpriteCollectionData collection;
	// startup colors
	[SerializeField] protected Color _color1 = Color.white;
	[SerializeField] protected Color _color2 = Color.white;
    [SerializeField] protected Vector3 _scale = new Vector3(1, 1, 1);
    /// <summary>
    /// Will create a random curve
    /// </summary>
    [SerializeField] protected bool _randomCurve = true;
    /// <summary>
    /// Changing the value triggers a full Build, which recreates every bar; assigning the current
    /// value does nothing, and the same pattern holds for the other geometry properties below.
    /// </summary>
    public bool randomCurve {
        get { return _randomCurve; } 
        set { 
            if (value != _randomCurve) {
                _randomCurve = value;
                Build();
            }
        }
    }
    [SerializeField] protected int _curveWidth;
    public int curveWidth {
        get { return _curveWidth; } 
        set { 
            if (value != _curveWidth) {
                _curveWidth = value;
                Build();
            }
        }
    }
    [SerializeField] protected int _curveHeight;
    public int curveHeight {
        get { return _curveHeight; } 
        set { 
            if (value != _curveHeight) {
                _curveHeight = value; 
                Build();
            }
        }
    }
    /// <summary>
    /// Each column of a bar is split into _numBands * 2 stacked strips, and each strip adds four
    /// vertices to the bar.
    /// </summary>
    [SerializeField] protected int _numBands;
    
    /// <summary>
    /// Number of horizontal bands you want to see
    /// </summary>
    public int numBands {
        get { return _numBands; } 
        set { 
            if (value != _numBands) {
                _numBands = value; 
                Build();
            }
        }
    }
    /// <summary>
    /// With _curveWidth 100 and _xIncrement 32, CleanCreateBars samples ceil(3.125) + 1 = 5
    /// columns, which gives 4 bars.
    /// </summary>
    [SerializeField] protected int _xIncrement = 32;
    /// <summary>
    /// The distance on horizontal space when a new control point will be created
    /// </summary>
    /// <value>The new x increment.</value>
    public int xIncrement {
        get { return _xIncrement; }
        set { 
            if (value != _xIncrement) {
                _xIncrement = value;
                Build();
            }
        }
    }
    /// <summary>
    /// Units per second; the sign chooses the scroll direction and zero stops
    /// RebuildCurveAfterMove, and unlike the geometry setters this one does not rebuild.
    /// </summary>
    [SerializeField] protected float _moveSpeed;
    public float moveSpeed {
        get { return _moveSpeed; }
        set { 
            if (value != _moveSpeed) 
            {
                _moveSpeed = value;
            }
        }
    }
    public MeshCollider meshCollider;
    public Vector3[] meshColliderPositions;
    public Mesh meshColliderMesh;
    public Color color1 {
        get { return _color1; }
        set {
            if (value != _color1) {
                _color1 = value;
                UpdateColors();
            }
        }
    }
    public Color color2 {
        get { return _color2; }
        set {
            if (value != _color2) {
                _color2 = value;
                UpdateColors();
            }
        }
    }
    /// <summary>
    /// Only vertices and collider are refreshed here; bar positions built earlier keep the scale
    /// they were created with until the next Build.
    /// </summary>
    public Vector3 scale {
        get { return _scale; }
        set {
            if (value != _scale) {
                _scale = value;
                UpdateVertices();
                UpdateCollider();
            }
        }
    }
    /// <summary>
    /// Half-extents of the current sprite's scaled bounds, made positive so a negative scale still
    /// gives a usable size.
    /// </summary>
    public Vector2 size {
        get {
            //get the max bounds
            Vector3 extents = GetBounds().extents;
            return new Vector2(Mathf.Abs(extents.x), Mathf.Abs(extents.y));
        }
    }
    
    [SerializeField]
    protected int _spriteId;
    public int spriteId {
        get { return _spriteId; }
        set {
            if (value != _spriteId) {
                // The clamp runs after the inequality test, so with 10 definitions an assignment
                // of 12 is stored as 9 and -3 as 0.
                value = Mathf.Clamp (value, 0, collection.spriteDefinitions.Length - 1);
				// Need to rebuild everything
				if (GetCurrentVertexCount() != collection.spriteDefinitions[value].indices.Length)
				{
	                _spriteId = value;
					UpdateGeometry();
				}
				else	// Can get away with only changing the UVs
				{
					_spriteId = value;
					UpdateVertices();
				}

                UpdateMaterial();
                UpdateCollider();
            }
        }
    }

    public Material barMaterial;
    // queue to help identify where the last bucle point stayed
    List<Vector3> lastPoints;
    //offset that represents the distance that the curve has been moved
    float currentOffset = 0;
    Color[] meshColors;
    /// <summary>
    /// Tests against a rectangle centred on the world position, 2 * size.x wide and 2 * size.y
    /// high.
    /// </summary>
    public bool Contains(Vector2 point) {
        return new Rect(cachedTransform.position.x - size.x, cachedTransform.position.y - size.y, size.x * 2, size.y * 2).Contains(point);
    }
    public Transform cachedTransform;
    public Renderer cachedRenderer;

    /// <summary>
    /// Stays -1 until CleanCreateBars has sampled the columns.
    /// </summary>
    int numPoints = -1;
    /// <summary>
    /// One past the index of the rightmost sampled column: it starts at numPoints, because columns
    /// 0 to numPoints - 1 exist, and AddNewBar shifts it by one per recycled bar.
    /// </summary>
    int lastPoint = -1;

    // random parameters for the sin function
    float randomDepth = 50;
    /// <summary>
    /// Both values are reset by RandomizeCurve and feed the sine term that sets each column's
    /// height.
    /// </summary>
    float randomWidth = 50;
    float camWidth = -1;

    /// <summary>
    /// Ordered left to right, so index 0 is the leftmost bar; AddNewBar and RebuildCurveAfterMove
    /// rely on this order.
    /// </summary>
    List<tk2dBiCurveBar> bars = new List<tk2dBiCurveBar>();

    /// <summary>
    /// The transform must be cached before RandomizeCurve, because Build reads cachedTransform.
    /// </summary>
    void Awake() {
        cachedTransform = gameObject.transform;
        RandomizeCurve();
    }
    protected void UpdateMaterial() {
	}
	protected void UpdateVertices() {
	}
	protected void UpdateGeometry() {
	}
	
	/// <summary>
	/// Gets the current vertex count - to help determine whether
	/// the geometry needs rebuilding
	/// </summary>
	/// <returns>The current vertex count.</returns>
	protected int GetCurrentVertexCount()
	{
		return 0;
	}
	/// <summary>
	/// The curve will change randomly
	/// </summary>
	public void RandomizeCurve() {
		// Amplitude of the sine term in [-200, 200] and its frequency factor in [-10, 10]; a
		// negative value flips the wave.
		randomDepth = UnityEngine.Random.Range(-200f,200f);
	    randomWidth = UnityEngine.Random.Range(-10f,10f);
        Build();
	}
    public void RebuildCurveAfterMove() {
        if (_curveWidth <= 0 || _curveHeight <= 0 || _xIncrement <= 0 || _numBands <= 0 || moveSpeed == 0f)
            return;
        if (camWidth == -1) {
            camWidth = Camera.mainCamera.aspect * Camera.mainCamera.orthographicSize;
        }
        // moveSpeed / (1 / deltaTime) equals moveSpeed * deltaTime, so a speed of 60 with a 0.016
        // s frame moves 0.96 units.
        currentOffset += moveSpeed / (1f/Time.deltaTime);
        // move this container 
        for (int i = 0; i < bars.Count; i++) {
            // The bars move through their transforms only; their mesh vertices stay where they
            // were built.
            bars[i].cachedTransform.localPosition += new Vector3(moveSpeed / (1f/Time.deltaTime), 0, 0);
        }
        // With xIncrement 32, an offset of -32.5 becomes -0.5; at most one bar is recycled per
        // frame, so a step wider than xIncrement leaves a remainder for the following frames.
        if (moveSpeed < 0 && currentOffset < - xIncrement) {
            currentOffset += xIncrement;

            // Moving left, the leftmost bar is dropped and AddNewBar(false) appends a bar on the
            // right.
            tk2dBiCurveBar bar = bars[0];
            bars.RemoveAt(0);
            GameObject.Destroy(bar.gameObject);

            AddNewBar(false);
        } else if (moveSpeed > 0 && currentOffset > xIncrement) {
            currentOffset -= xIncrement;
            tk2dBiCurveBar bar = bars[bars.Count - 1];
            bars.RemoveAt(bars.Count - 1);
            GameObject.Destroy(bar.gameObject);

            AddNewBar(true);
        }
    }
    /// <summary>
    /// Called by the geometry setters and RandomizeCurve; colours are refreshed before the bars are
    /// recreated, and the collider is created after them.
    /// </summary>
    public void Build() {
        if (_curveWidth <= 0 || _curveHeight <= 0 || _xIncrement <= 0 || _numBands <= 0)
            return;
        
    	UpdateMaterial();
    	UpdateColors();
    	CleanCreateBars();
    	CreateCollider();
    }
    /// <summary>
    /// Linear search that returns the first match; it returns 0 when no name matches, the same
    /// value as a match on the first sprite.
    /// </summary>
    public int GetSpriteIdByName(string name) {
        for (int i = 0; i < collection.Count; i++) {
            if (collection.spriteDefinitions[i].name.Equals(name))
                return i;
        }
        return 0;
    }
    protected void UpdateColors() {
    }
    // Create the original list of movable bars filling the full screen and a bit more
    protected void CleanCreateBars() {
        // create a full screen curve plus an extra step
        numPoints = Mathf.CeilToInt((float)_curveWidth/_xIncrement) + 1;
        if (numPoints <= 1)
            return;
        // GetComponentsInChildren includes this object itself, hence the check; DestroyImmediate
        // is used in edit mode, where Destroy is not allowed.
        Transform[] childTransforms = cachedTransform.GetComponentsInChildren<Transform>();
        for (int i = childTransforms.Length - 1; i >= 0; i--) {
            if (childTransforms[i] != cachedTransform) {
                if (Application.isPlaying)
                    GameObject.Destroy(childTransforms[i].gameObject);
                else
                    GameObject.DestroyImmediate(childTransforms[i].gameObject);
            }
        }
        bars.Clear();
        currentOffset = 0;
        // Columns 0 to numPoints - 1 are about to exist, so the exclusive right index starts at
        // numPoints.
        lastPoint = numPoints;
        Vector3[] points = new Vector3[numPoints];
        Vector3[] lowerPoints = new Vector3[numPoints];
        float first = cachedTransform.localPosition.x;
        // first and last bound the x range used to blend color1 into color2; with x at 0, 5
        // columns and an increment of 32 the range is 0 to 160.
        float last = numPoints * _xIncrement + cachedTransform.localPosition.x;
        // Each column runs from the transform's y up to curveHeight + sin(i * randomWidth * PI /
        // numPoints) * randomDepth, so column 0 is always exactly curveHeight tall.
        for (int i = 0; i < numPoints; i++) {
            // create the inferior points of each steps
            lowerPoints[i] = new Vector3(i * _xIncrement + cachedTransform.localPosition.x, cachedTransform.localPosition.y, cachedTransform.localPosition.z);
            // create higher points of each step
            points[i] = new Vector3(i * _xIncrement + cachedTransform.localPosition.x,
                                    _curveHeight + Mathf.Sin(i * randomWidth * Mathf.PI / numPoints) * randomDepth + cachedTransform.localPosition.y,
                                    cachedTransform.localPosition.z);
        }

        List<Vector3> tempVert = new List<Vector3>();
        List<Vector3> newVert = new List<Vector3>();
        List<Vector3> oldVert = new List<Vector3>();
        // for each bucle element, create steps on the screen
        for (int i = 0; i < numPoints; i++) {
            // Scaled vector from the bottom to the top of column i; the bottom and top share x and
            // z, so only its y part is nonzero.
            Vector3 distVector = new Vector3(points[i].x * scale.x - lowerPoints[i].x * scale.x, points[i].y * scale.y - lowerPoints[i].y * scale.y, points[i].z * scale.z - lowerPoints[i].z * scale.z);
            // From the third column on, the previous column's vertices become the left edge of the
            // next bar, because column 0 filled oldVert directly.
            if (i > 1) {
                oldVert = new List<Vector3>();
                tempVert = new List<Vector3>();
                for (int j = 0; j < _numBands * 2; j++) {
                    oldVert.Add(newVert[j * 2]);
                    oldVert.Add(newVert[j * 2 + 1]);
                }
                newVert = new List<Vector3>();
            }
            // create points of the triangle strip
            for (int j = 0; j < _numBands * 2; j++) {
                if (i == 0) {
                    oldVert.Add(new Vector3(lowerPoints[i].x * scale.x + j * distVector.x / (_numBands * 2), lowerPoints[i].y * scale.y + j * distVector.y / (_numBands * 2), lowerPoints[i].z * scale.z + j * distVector.z / (_numBands * 2)));
                    oldVert.Add(new Vector3(lowerPoints[i].x * scale.x + j * distVector.x / (_numBands * 2), lowerPoints[i].y * scale.y + (j + 1) * distVector.y / (_numBands * 2), lowerPoints[i].z * scale.z + (j + 1) * distVector.z / (_numBands * 2)));
                } 
                else {
                    newVert.Add(new Vector3(lowerPoints[i].x * scale.x + j * distVector.x / (_numBands * 2), lowerPoints[i].y * scale.y + j * distVector.y / (_numBands * 2), lowerPoints[i].z * scale.z + j * distVector.z / (_numBands * 2)));
                    newVert.Add(new Vector3(lowerPoints[i].x * scale.x + j * distVector.x / (_numBands * 2), lowerPoints[i].y * scale.y + (j + 1) * distVector.y / (_numBands * 2), lowerPoints[i].z * scale.z + (j + 1) * distVector.z / (_numBands * 2)));
                    // tempVert stores each strip as left-bottom, left-top, right-bottom, right-top
                    // at indices 4j to 4j + 3; AddNewBar reads a bar's left edge at j * 4 and its
                    // right edge at j * 4 + 2.
                    tempVert.Add(oldVert[j * 2]);
                    tempVert.Add(oldVert[j * 2 + 1]);
                    tempVert.Add(newVert[j * 2]);
                    tempVert.Add(newVert[j * 2 + 1]);
                }
            }
            // create the gameobject and mesh that contains the triangle strip previously created
            if (i > 0) {
                float totalScale = last - first;
                // The vertices are scaled but first is not, hence first * scale.x; in the 0 to 160
                // example, a bar from 32 to 64 gets t1 0.2 and t2 0.4.
                float t1 = (tempVert[0].x - first * scale.x) / totalScale;
                float t2 = (tempVert[2].x - first * scale.x) / totalScale;
                Color startColor = new Color(_color1.r + (_color2.r - color1.r) * t1, _color1.g + (_color2.g - color1.g) * t1, _color1.b + (_color2.b - color1.b) * t1, _color1.a + (_color2.a - color1.a) * t1);
                Color endColor = new Color(_color1.r + (_color2.r - color1.r) * t2, _color1.g + (_color2.g - color1.g) * t2, _color1.b + (_color2.b - color1.b) * t2, _color1.a + (_color2.a - color1.a) * t2);
                GameObject verGO = new GameObject("Bar" + bars.Count);
                verGO.transform.parent = cachedTransform;
                tk2dBiCurveBar script = verGO.AddComponent<tk2dBiCurveBar>();
                script.material = barMaterial;
                script.Setup(tempVert.ToArray(), startColor, endColor);
                bars.Add(script);
                // After the loop this holds the right edge of the rightmost bar, which AddNewBar
                // needs when it appends.
                lastPoints = newVert;
            }
        }
    }
    // create a new bar in the location where a previous one has just disappeared
    private void AddNewBar(bool addAtStart) {
        // Starting from lastPoint 5 with 5 columns, adding at the start gives lastPoint 4 and
        // point -1, one column left of column 0; appending gives lastPoint 6 and point 5.
        lastPoint += addAtStart ? -1 : 1;
        // the new point goes past the last one, or before the first one when the bar is added at the start
        int point = addAtStart ? lastPoint - numPoints : lastPoint - 1;
        // Read after the caller removed a bar, so these are the edges of the current end bars.
        Vector3[] firstVerts = bars[0].GetComponent<MeshFilter>().sharedMesh.vertices;
        Vector3[] lastVerts = bars[bars.Count - 1].GetComponent<MeshFilter>().sharedMesh.vertices;
        Vector3 topPoint = Vector3.zero;
        Vector3 firstPoint = Vector3.zero;
        float first = cachedTransform.localPosition.x;
        // The colour range grows with lastPoint, so after one append in the earlier example
        // totalScale becomes 192.
        float last = lastPoint * _xIncrement + cachedTransform.localPosition.x;
        firstPoint = new Vector3(point * _xIncrement + cachedTransform.localPosition.x, cachedTransform.localPosition.y, cachedTransform.localPosition.z);
        topPoint = new Vector3(point * _xIncrement + cachedTransform.localPosition.x,
                                     _curveHeight + Mathf.Sin(point * randomWidth * Mathf.PI / numPoints) * randomDepth + cachedTransform.localPosition.y,
                                     cachedTransform.localPosition.z);
        
        List<Vector3> verts = new List<Vector3>();
        List<Vector3> prevVerts = new List<Vector3>();
       
        Vector3 distVector = new Vector3(topPoint.x * scale.x - firstPoint.x * scale.x, topPoint.y * scale.y - firstPoint.y * scale.y, topPoint.z * scale.z - firstPoint.z * scale.z);
        for (int j = 0; j < _numBands * 2; j++) {
            prevVerts.Add(new Vector3(firstPoint.x * scale.x + j * distVector.x / (_numBands * 2), firstPoint.y * scale.y + j * distVector.y / (_numBands * 2), firstPoint.z * scale.z + j * distVector.z / (_numBands * 2)));
            prevVerts.Add(new Vector3(firstPoint.x * scale.x + j * distVector.x / (_numBands * 2), firstPoint.y * scale.y + (j + 1) * distVector.y / (_numBands * 2), firstPoint.z * scale.z + (j + 1) * distVector.z / (_numBands * 2)));
            // a bar at the start joins the first bar's left edge; the last bar's right edge becomes the last points
            verts.Add(addAtStart ? prevVerts[j * 2] : lastPoints[j * 2]);
            verts.Add(addAtStart ? prevVerts[j * 2 + 1] : lastPoints[j * 2 + 1]);
            // When adding at the start, the new bar runs from the new column to the left edge of
            // the current first bar; when appending, it runs from the old right edge to the new
            // column.
            verts.Add(addAtStart ? firstVerts[j * 4] : prevVerts[j * 2]);
            verts.Add(addAtStart ? firstVerts[j * 4 + 1] : prevVerts[j * 2 + 1]);
            if (addAtStart) {
                // The new column is no longer the right edge, so the right edge of the last bar is
                // copied in to keep lastPoints on the rightmost edge.
                prevVerts[j * 2] = lastVerts[j * 4 + 2];
                prevVerts[j * 2 + 1] = lastVerts[j * 4 + 3];
            }
        }
             
        float totalScale = last - first;
        float t1 = (verts[0].x - first * scale.x) / totalScale;
        float t2 = (verts[2].x - first * scale.x) / totalScale;
        Color startColor = new Color(_color1.r + (_color2.r - color1.r) * t1, _color1.g + (_color2.g - color1.g) * t1, _color1.b + (_color2.b - color1.b) * t1, _color1.a + (_color2.a - color1.a) * t1);
        Color endColor = new Color(_color1.r + (_color2.r - color1.r) * t2, _color1.g + (_color2.g - color1.g) * t2, _color1.b + (_color2.b - color1.b) * t2, _color1.a + (_color2.a - color1.a) * t2);
        GameObject verGO = new GameObject("Bar" + lastPoint);
        verGO.transform.parent = cachedTransform;
        // The vertices are in unscrolled coordinates, so copying bars[0]'s position gives the new
        // bar the same scroll offset as the others.
        verGO.transform.localPosition = bars[0].cachedTransform.localPosition;
        tk2dBiCurveBar script = verGO.AddComponent<tk2dBiCurveBar>();
        script.material = barMaterial;
        script.Setup(verts.ToArray(), startColor, endColor);
        if (addAtStart) {
            // Inserting at index 0 keeps bars ordered left to right.
            bars.Insert(0, script);
        } else {
            bars.Add(script);
        }
        lastPoints = prevVerts;
    }
    /// <summary>
    /// boundsData[0] is taken as the centre and boundsData[1] as the size, each scaled per axis by
    /// _scale.
    /// </summary>
    protected Bounds GetBounds()
	{
        tk2dSpriteDefinition sprite = collection.spriteDefinitions[_spriteId];
        Vector3[] boundsData = sprite.boundsData;
        return new Bounds(new Vector3(boundsData[0].x * _scale.x, boundsData[0].y * _scale.y, boundsData[0].z * _scale.z), new Vector3(boundsData[1].x * _scale.x, boundsData[1].y * _scale.y, boundsData[1].z * _scale.z));
    }
    /// <summary>
    /// Caches the transform again and also the renderer.
    /// </summary>
    public void Start() {
        cachedTransform = gameObject.transform;
        cachedRenderer = gameObject.renderer;
    }

    /// <summary>
    /// RebuildCurveAfterMove returns at once unless all dimensions are positive and moveSpeed is
    /// nonzero.
    /// </summary>
    public void Update() {
        RebuildCurveAfterMove();
    }
    /// <summary>
    /// Both return false here, so CreateCollider adds nothing unless a subclass overrides
    /// NeedMeshCollider.
    /// </summary>
    protected virtual bool NeedBoxCollider() 		{ return false; }
    protected virtual bool NeedMeshCollider() 		{ return false; }
    protected void UpdateCollider()
    {
    }
    /// <summary>
    /// An existing MeshCollider is picked up whenever any collider is attached; a new one and its
    /// mesh are made only when NeedMeshCollider is true, and an attached rigidbody then has its
    /// centre of mass reset to the origin.
    /// </summary>
    public void CreateCollider()
    {
        if (collider != null)
        {
            meshCollider = GetComponent<MeshCollider>();
        }
                
        if (NeedMeshCollider())
        {
            if (meshCollider == null)
            {
                meshCollider = gameObject.AddComponent<MeshCollider>();
            }
            if (meshColliderMesh == null)
            {
                meshColliderMesh = new Mesh();
            }
            if (rigidbody)
			{
				rigidbody.centerOfMass = Vector3.zero;
			}
        }
        
        UpdateCollider();
    }
}
