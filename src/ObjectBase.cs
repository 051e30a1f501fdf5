/*
 * Gives MonoBehaviours lazily cached component references and a state flag that parks non-active
 * objects out of view. Each cached property looks its component up the first time it is read while
 * the backing field is null, keeps it, and returns the stored value afterwards; a setter can
 * inject another reference instead. Because Unity's overloaded == treats destroyed components as
 * null, a destroyed cached component is fetched again on the next read. SetState records the state
 * and may move the object.
 */
using UnityEngine;

public class ObjectBase : MonoBehaviour
{
	private SpriteRenderer m_cachedSpriteRenderer;	
	private Renderer m_cachedRenderer;
	private Transform m_cachedTransform;
	private Rigidbody2D m_cachedRigidbody2D;
	private Collider2D m_cachedCollider2D;
	private Animation m_cachedAnimation;
	private TextMesh m_cachedTextMesh;
	private GameObject m_cachedGameObject;

	public enum ObjectState
	{
		Active,
		Inactive, Using, Wait
	}
	
	public ObjectState currentState = ObjectState.Inactive;
	/// <summary>
	/// Parking spot for every non-Active state; being a local position, the resulting world
	/// location still depends on the parent.
	/// </summary>
	Vector3 inactivePos = new Vector3(9999,9999,9999);
		
	public SpriteRenderer cachedSpriteRenderer
	{
		get
		{
			if(this.m_cachedSpriteRenderer == null)
			{				
				m_cachedSpriteRenderer = GetComponent<SpriteRenderer>();
			}
			
			return this.m_cachedSpriteRenderer;
		}
		
		set
		{
			this.m_cachedSpriteRenderer = value;
		}
	}
	
	public Renderer cachedRenderer
	{
		get
		{
			if(this.m_cachedRenderer == null)
			{				
				m_cachedRenderer = renderer;
			}
			
			return this.m_cachedRenderer;
		}
		
		set
		{
			this.m_cachedRenderer = value;
		}
	}
	
	public Transform cachedTransform
	{
		get
		{
			if(this.m_cachedTransform == null)
			{				
				m_cachedTransform = transform;
			}
			
			return this.m_cachedTransform;
		}
		
		set
		{
			this.m_cachedTransform = value;
		}
	}
	
	public Rigidbody2D cachedRigidbody2D
	{
		get
		{
			if(this.m_cachedRigidbody2D == null)
			{				
				m_cachedRigidbody2D = rigidbody2D;
			}
			
			return this.m_cachedRigidbody2D;
		}
		
		set
		{
			this.m_cachedRigidbody2D = value;
		}
	}

	public Collider2D cachedCollider2D
	{
		get
		{
			if(this.m_cachedCollider2D == null)
			{				
				// Only BoxCollider2D, checked first, and CircleCollider2D are looked up; with
				// neither present the field stays null and the lookup repeats on every read.
				if(this.GetComponent<BoxCollider2D>() != null)
				{
					this.m_cachedCollider2D = this.GetComponent<BoxCollider2D>();
				}else if(this.GetComponent<CircleCollider2D>() != null){
					this.m_cachedCollider2D = this.GetComponent<CircleCollider2D>();
				}
			}
			
			return this.m_cachedCollider2D;
		}
		
		set
		{
			this.m_cachedCollider2D = value;
		}
	}
	
	public Animation cachedAnimation
	{
		get
		{
			if(this.m_cachedAnimation == null)
			{				
				m_cachedAnimation = animation;
			}
			
			return this.m_cachedAnimation;
		}
		
		set
		{
			this.m_cachedAnimation = value;
		}	
	}
	
	public TextMesh cachedTextMesh
	{
		get
		{
			if(m_cachedTextMesh == null)
			{
				// Assigns through the property's own setter, which only stores the value, so the
				// return below sees it.
				cachedTextMesh = GetComponent<TextMesh>();
			}
			
			return m_cachedTextMesh;
		}
		
		set
		{
			m_cachedTextMesh = value;
		}
	}
		
	public GameObject cachedGameObject
	{
		get
		{
			if(this.m_cachedGameObject == null)
			{				
				m_cachedGameObject = gameObject;
			}
			
			return this.m_cachedGameObject;
		}
		
		set
		{
			this.m_cachedGameObject = value;
		}
	}
	
	public virtual void SetState(ObjectState state)
	{				
		currentState = state;
		
		// Active keeps the current position so callers place the object themselves; Inactive,
		// Using and Wait all send it to inactivePos. Subclasses may override this method.
		if(state == ObjectState.Active)
		{			
	
		}else{
			cachedTransform.localPosition = inactivePos;
	
		}
	}
	
}
