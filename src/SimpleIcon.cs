/*
 * Places an atlas sprite on the HUD camera from a pixel offset and an alignment to a screen edge
 * or centre. Awake supplies a HUD quad if the object has no mesh, then sets the atlas material and
 * first texture. SetTexture picks UVs and pixel size. SetGUITexture turns offset, alignment, size,
 * the mirrored-UI option and any banner into a camera position, a quad size and the hit rectangle
 * area, kept in 0 to 1 screen fractions. Update repeats the last placement every frame.
 */
using UnityEngine;

public class SimpleIcon : Quadmesh {
	
	public TextureAtlas atlas;	
	
	public string textureName;
	
	Vector2 textureSize = new Vector2(1,1);		// Texture size in pixels (will change when a texture is set)

	public Vector2 offset;
	public Alignment alignment = Alignment.MiddleCenter;
    public bool flippable = true;

    protected Rect area;
	
	/// <summary>
	/// Reference length: offsets and texture sizes are in units where the longer screen side spans
	/// 1024.
	/// </summary>
	float nativeHeight = 1024f;
	
	protected Camera hudCam;


	//////////////////////////////////
	//		Inherited Methods
	
	Vector2 lastPosition;

	protected override void Awake() {
		base.Awake();
		
		// Reuses a mesh already on the filter; only when there is none does it build a unit HUD
		// quad and set kind to HUD.
		Mesh m = meshFilter.sharedMesh;
        if (m == null) {
            m = Quadmesh.GetHUD(new Vector2(1, 1));
            kind = Quadmesh.Kind.HUD;
            gameObject.GetComponent<MeshFilter>().sharedMesh = m;
        }
        GetComponent<MeshRenderer>().sharedMaterial = atlas.SpriteMaterial();

        hudCam = GameObject.Find("HUDCam").GetComponent<Camera>();

		SetTexture(textureName);
		SetGUITexture(offset);
	}
	
	
	public virtual void Update() {
		ResetGUITexture();
	}
	
	
	//////////////////////////////////
	//		Custom Methods

	
	//  Sets texture to via the atlas.
	public void SetTexture(string name) {
        textureName = name;
        Rect uv = atlas.GetUVRect(name);
        // Mirroring moves the UV origin to the right edge and negates the width, flipping the
        // sprite horizontally.
        if (flippable && OptionsMenu.FlipUI) {
            uv.x = uv.x + uv.width;
            uv.width *= -1;
        }
		SetUVs(uv);
		textureSize = atlas.GetSize(name, atlas.atlasTexture) * atlas.size;
	}

	// Calculates your size from the texture
	public void RescaleTexture () {	
		
		// Unlike SetGUITexture, this measures height without the banner strip.
		float multiplier = (EScreenWidth() > EScreenHeight()) ? EScreenWidth()/nativeHeight : EScreenHeight()/nativeHeight;
		
		float w = (textureSize.x / EScreenWidth()) * multiplier;
		float h = (textureSize.y / EScreenHeight()) * multiplier;
		
		Size = new Vector2(w * hudCam.aspect, h);
	}


	public void ResetGUITexture () {
		SetGUITexture(lastPosition);
	}

	public void SetGUITexture (Vector2 position) {
        lastPosition = position;

        // On 1920x1080 the multiplier is 1920/1024 = 1.875, so an x offset of 100 becomes about
        // 0.098 of the width and a 64-pixel texture spans 0.0625. With BottomLeft the centre moves
        // half of that to the right, to about 0.129.
        float multiplier = (Screen.width > Screen.height) ? Screen.width/nativeHeight : Screen.height/nativeHeight;
        Alignment localAlignment = alignment;

        // With the mirrored UI, x offsets change sign and left and right alignments swap, while
        // centre alignments stay as they are.
        if (flippable && OptionsMenu.FlipUI) {
            position.x = -position.x;
            if (localAlignment == Alignment.BottomLeft) {
                localAlignment = Alignment.BottomRight;
            } else if (localAlignment == Alignment.BottomRight) {
                localAlignment = Alignment.BottomLeft;
            }
            if (localAlignment == Alignment.MiddleLeft) {
                localAlignment = Alignment.MiddleRight;
            } else if (localAlignment == Alignment.MiddleRight) {
                localAlignment = Alignment.MiddleLeft;
            }
            if (localAlignment == Alignment.TopLeft) {
                localAlignment = Alignment.TopRight;
            } else if (localAlignment == Alignment.TopRight) {
                localAlignment = Alignment.TopLeft;
            }
        }

        // While a banner shows, bottom-aligned icons rise by the full ad height and middle-aligned
        // ones by half of it, both converted to reference units.
        if (MobclixManager.bannerShowing) {
            if (localAlignment == Alignment.BottomLeft || localAlignment == Alignment.BottomCenter || localAlignment == Alignment.BottomRight) {
                position.y += MobclixManager.adHeight / (Screen.height / nativeHeight);
            }
        }
        if (MobclixManager.bannerShowing) {
            if (localAlignment == Alignment.MiddleLeft || localAlignment == Alignment.MiddleCenter || localAlignment == Alignment.MiddleRight) {
                position.y += MobclixManager.adHeight / 2 / multiplier;
            }
        }

        float xValue = position.x / Screen.width;
        xValue *= multiplier;
        float yValue = position.y / Screen.height;
        yValue *= multiplier;
        float offsetWidth = textureSize.x / Screen.width * multiplier;
        float offsetHeight = textureSize.y / Screen.height * multiplier;

        // Each case adds the screen edge or centre. Edge cases also shift by half the sprite, so
        // the sprite's edge, not its centre, lands at the offset.
        switch (localAlignment) {
            case Alignment.BottomLeft:
                xValue += offsetWidth / 2;
                yValue += offsetHeight / 2;
                break;

            case Alignment.BottomCenter:
                yValue += offsetHeight / 2;
                xValue += 0.5f;
                break;

            case Alignment.BottomRight:
                xValue -= offsetWidth / 2;
                yValue += offsetHeight / 2;
                xValue += 1;
                break;

            case Alignment.MiddleLeft:
                xValue += offsetWidth / 2;
                yValue += 0.5f;
                break;

            case Alignment.MiddleCenter:
                xValue += 0.5f;
                yValue += 0.5f;
                break;

            case Alignment.MiddleRight:
                xValue -= offsetWidth / 2;
                xValue += 1;
                yValue += 0.5f;
                break;

            case Alignment.TopLeft:
                xValue += offsetWidth / 2;
                yValue -= offsetHeight / 2;
                yValue += 1;
                break;

            case Alignment.TopCenter:
                yValue -= offsetHeight / 2;
                xValue += 0.5f;
                yValue += 1;
                break;

            case Alignment.TopRight:
                xValue -= offsetWidth / 2;
                yValue -= offsetHeight / 2;
                xValue += 1;
                yValue += 1;
                break;
        }

			// x is multiplied by the camera aspect to match y's scale, as y runs from 0 to 1 over
			// the height.
			transform.position = new Vector3(xValue * hudCam.aspect,yValue, transform.position.z);
        if (flippable && OptionsMenu.FlipUI) {
            Size = new Vector2(offsetWidth * hudCam.aspect * -1, offsetHeight);
            Rect uv = atlas.GetUVRect(textureName);
            uv.x = uv.x + uv.width;
            uv.width *= -1;
            SetUVs(uv);
        } else {
            Size = new Vector2(offsetWidth * hudCam.aspect, offsetHeight);
            Rect uv = atlas.GetUVRect(textureName);
            SetUVs(uv);
        }

		// Used for alignment and UI placement
		area = new Rect(xValue - offsetWidth * 0.5f, yValue - offsetHeight * 0.5f, offsetWidth, offsetHeight);
	}


    public float EScreenWidth() {
        return Screen.width;
    }

    public float EScreenHeight() {
        // Height available to the HUD, minus the banner's height while one shows.
        return (MobclixManager.bannerShowing ? (Screen.height - MobclixManager.adHeight) : (Screen.height));
    }
}
