/*
 * Tiles a row of sprite copies across the camera's width for one layer (sky, back scenery or
 * ground) of a chosen theme, as children of this object. Start caches the transform and camera and
 * gives both lists fresh empty instances. Update rebuilds only when the theme field or
 * Screen.width differs from the last build. A rebuild picks spacing and scale for the type and
 * theme, works out an odd copy count from the world-space right screen edge, grows or trims the
 * children, then lays them out around the parent and assigns sprites, hole tiles, sorting layers
 * and orders.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundSprites : MonoBehaviour {

	public bool isMainBackground = false;
	private Transform m_transform = null;
	private Camera m_camera = null;

	private int m_width = 0;

	public List<Transform> patternTransforms = null;
	public List<SpriteRenderer> patternSpriteRenderers = null;

	public float patternSize = 0.1f;
	public float objectWidth = 1f;
	public float imageScale = 1f;

	/// <summary>
	/// Flat table read as type * Theme.Max + theme, so each Type owns a run of eleven entries and
	/// the hole sprites start at 3 * 11 = 33; every index a theme reaches must be filled.
	/// </summary>
	public Sprite[] sprites = null;
	public enum Type {
		bg,
		ground,
		sky,
		hole,
		Max
	}
	public enum Theme {
		forest,
		desert,
		ice,
		lava,
		sphinx,
		colosseum,
		operaHouse,
		eiffelTower,
		merlion,
		statueOfLiberty,
		space,
		Max
	}
	public Theme theme = Theme.desert;
	/// <summary>
	/// Null until the first rebuild, so the first Update always builds even though theme already
	/// holds a value.
	/// </summary>
	private Theme? m_appliedTheme = null;
	public Type type = Type.bg;

	// Use this for initialization
	void Start () {
		m_transform = transform;
		m_camera = IngameUIManager.Instance.camera;

		patternTransforms = new List<Transform>();
		patternSpriteRenderers = new List<SpriteRenderer>();

		// Random.Range with int arguments excludes the upper bound, so the name is a number from 0
		// to 9998.
		this.name = Random.Range(0, 9999).ToString();
	}
	
	// Update is called once per frame
	void Update () {

		if(m_appliedTheme!=theme || m_width != Screen.width) {
			m_appliedTheme = theme;

			m_width = Screen.width;

			int sortingOrder = 0;
			switch(type) {
			case(Type.sky):
				sortingOrder = -5;
				switch(theme) {
				case(Theme.forest):
				case(Theme.desert):
				case(Theme.ice):
					patternSize = 0.05f;
					objectWidth = 1f;
					imageScale = 60f;
					break;
				case(Theme.lava):
					patternSize = 0.08f;
					objectWidth = 1.26f;
					imageScale = 1f;
					break;
				default:
					patternSize = 0.08f;
					objectWidth = 1.16f;
					imageScale = 1f;
					break;
				}
				break;
			case(Type.bg):
				sortingOrder = -2;
				switch(theme) {
				case(Theme.ice):
					patternSize = 0.3f;
					objectWidth = 9.4f;
					imageScale = 1f;
					break;
				case (Theme.forest):
					patternSize = 0.3f;
					objectWidth = 5.7f;
					imageScale = 1f;
					break;
				case (Theme.desert):
					patternSize = 0.3f;
					objectWidth = 11f;
					imageScale = 1f;
					break;
				case (Theme.lava):
					patternSize = 0.4f;
					objectWidth = 10.28f;
					imageScale = 1f;
					break;
				// Themes after lava keep whatever spacing and scale the fields already hold; as
				// back scenery they are drawn as a single copy at the origin.
				default:
					break;
				}
				break;
			case(Type.ground):
				switch(theme) {
				case(Theme.forest):
				case(Theme.desert):
				case(Theme.ice):
				case(Theme.lava):
					sortingOrder = 6;
					patternSize = 0.05f;
					objectWidth = 0.88f;
					imageScale = 1f;
					break;
				default:
					sortingOrder = 6;
					patternSize = 0.04f;
					objectWidth = 0.62f;
					imageScale = 1f;
					break;
				}
				break;
			}

			// Converts the screen point (width, 0) to world space; its x is the right edge of the
			// view in world units, the span the copies must cover.
			Vector3 worldRight = m_camera.ScreenToWorldPoint(Vector3.right*(float)m_width);

			float w = worldRight.x;
			// Example: a right edge at x = 3 with patternSize 0.3 gives 10, which the next step
			// makes 11; truncation plus the floor of 1 keeps at least one copy.
			int patternCount = (int)Mathf.Max(1f, w/patternSize);

			if(type == Type.bg && theme > Theme.lava) {
				patternCount = 1;
			} else {
				patternCount = (patternCount%2==0)?patternCount+1:patternCount;
			}

			if(patternTransforms.Count < patternCount) {
				while(patternTransforms.Count < patternCount ) {
					GameObject patternObject = new GameObject("Pattern");
					SpriteRenderer patternRenderer = patternObject.AddComponent<SpriteRenderer>();
					Transform patternTransform = patternObject.transform;
					patternTransform.SetParent(m_transform);
					patternTransforms.Add(patternTransform);
					patternSpriteRenderers.Add(patternRenderer);
				}
			}
			else if(patternTransforms.Count > patternCount) {
				// Surplus copies are taken from the front of both lists together, so transforms
				// and renderers stay paired by index.
				while(patternTransforms.Count > patternCount) {
					GameObject removeObject = patternTransforms[0].gameObject;
					patternTransforms.RemoveAt(0); 
					patternSpriteRenderers.RemoveAt(0);
					Destroy(removeObject);
				}
			}

			for(int i=0; i<patternTransforms.Count; i++) {
				// Centre offset: with 11 copies, (int)5.5 = 5, so i = 0..10 maps to j = -5..5 and
				// each copy sits at j * objectWidth on x.
				int j = i-(int)(patternTransforms.Count*0.5f);
				// Only the copy named below as the hole keeps that name.
				patternTransforms[i].name = "Pattern";

				if(type == Type.bg && theme > Theme.lava) {
					patternTransforms[i].localPosition = Vector2.zero;
					patternSpriteRenderers[i].sprite = sprites[(int)(type)*(int)Theme.Max+(int)theme];
					patternTransforms[i].localScale = new Vector3(imageScale, 1f, 1f);
				} else {
					patternTransforms[i].localPosition = Vector3.right*objectWidth*(float)j;
					if(j==2  && type == Type.ground) {
						patternSpriteRenderers[i].sprite = sprites[(int)Type.hole*(int)Theme.Max+(int)theme];
						patternTransforms[i].localScale = new Vector3(imageScale, 0.97f, 1f);
					} else {
						patternSpriteRenderers[i].sprite = sprites[(int)(type)*(int)Theme.Max+(int)theme];
						patternTransforms[i].localScale = new Vector3(imageScale, 1f, 1f);
					}
				}

				// Themes after lava put back scenery at the origin, and on a non-main ground the
				// copy at j = 3 becomes the hole at 0.97 height; earlier themes use j = 2, raised
				// 0.18 units at full height.
				if(theme > Theme.lava) {
					patternTransforms[i].localPosition = Vector3.right*objectWidth*(float)j;
					switch(type) {
					case(Type.bg):
						patternTransforms[i].localPosition = Vector2.zero;
						break;
					case(Type.ground):
						if(j == 3 && !isMainBackground) {
							patternSpriteRenderers[i].sprite = sprites[(int)Type.hole*(int)Theme.Max+(int)theme];
							patternTransforms[i].localScale = new Vector3(imageScale, 0.97f, 1f);
							patternTransforms[i].name = "Hole";
						} else {
							patternSpriteRenderers[i].sprite = sprites[(int)(type)*(int)Theme.Max+(int)theme];
							patternTransforms[i].localScale = new Vector3(imageScale, 1f, 1f);
						}
						break;
					default:
						patternSpriteRenderers[i].sprite = sprites[(int)(type)*(int)Theme.Max+(int)theme];
						patternTransforms[i].localScale = new Vector3(imageScale, 1f, 1f);
						break;
					}
				} else {
					patternTransforms[i].localPosition = Vector3.right*objectWidth*(float)j;
					switch(type) {
					case(Type.ground):
						if(j==2 && type == Type.ground && !isMainBackground) {
							patternSpriteRenderers[i].sprite = sprites[(int)Type.hole*(int)Theme.Max+(int)theme];
							patternTransforms[i].localPosition += Vector3.up*0.18f;
							patternTransforms[i].localScale = new Vector3(imageScale, 1f, 1f);
							patternTransforms[i].name = "Hole";
						} else {
							patternSpriteRenderers[i].sprite = sprites[(int)(type)*(int)Theme.Max+(int)theme];
							patternTransforms[i].localScale = new Vector3(imageScale, 1f, 1f);
						}
						break;
					default:
						patternSpriteRenderers[i].sprite = sprites[(int)(type)*(int)Theme.Max+(int)theme];
						patternTransforms[i].localScale = new Vector3(imageScale, 1f, 1f);
						break;
					}
				}

				// The main background uses sorting layer "Layer 6" two orders above its type's
				// base; ground copies get order 7 and a tile named Hole one lower, which depends
				// on the name set earlier in this same pass.
				if(isMainBackground) {
					patternSpriteRenderers[i].sortingLayerName = "Layer 6";
					patternSpriteRenderers[i].sortingOrder = sortingOrder + 2;

					if(type == Type.ground) {
						patternSpriteRenderers[i].sortingOrder = 7;
						if(patternTransforms[i].name.Equals("Hole")) {
							patternSpriteRenderers[i].sortingOrder -= 1;
						}
					}
				} else {
					// Other instances draw the sky on "Default" and every other type on "Layer1".
					if(type == Type.sky) {
						patternSpriteRenderers[i].sortingLayerName = "Default";
					} else {
						patternSpriteRenderers[i].sortingLayerName = "Layer1";
					}
					patternSpriteRenderers[i].sortingOrder = sortingOrder;

					if(type == Type.ground) {
						patternSpriteRenderers[i].sortingOrder = 7;
						if(patternTransforms[i].name.Equals("Hole")) {
							patternSpriteRenderers[i].sortingOrder -= 1;
						}
					}
				}
				// Children take this object's layer so camera culling masks treat them like the
				// parent.
				patternTransforms[i].gameObject.layer = this.gameObject.layer;
			}
		}
	}
}
