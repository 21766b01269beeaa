// Stand-in for UnityEngine.UI: the UI components hold their values (Text.text, Image.sprite and
// fillAmount, Toggle.isOn, InputField.text, Slider.value, ScrollRect positions ...) and fire their
// UnityEvents as Unity's do; nothing is drawn. Button.onClick is invoked by a click (OnPointerClick,
// which StandIn.Host.Click sends) when the button is active and interactable. Layout groups place
// their active children when a layout is rebuilt (LayoutRebuilder, or each LateUpdate).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public interface ICanvasElement
	{
		Transform transform { get; }
		void Rebuild(CanvasUpdate executing);
	}

	public enum CanvasUpdate { Prelayout, Layout, PostLayout, PreRender, LatePreRender }

	public interface IMeshModifier
	{
		void ModifyMesh(VertexHelper vh);
	}

	public interface ILayoutElement
	{
		float preferredWidth { get; }
		float preferredHeight { get; }
	}

	public interface IMaskable
	{
		void RecalculateMasking();
	}

	[RequireComponent(typeof(CanvasRenderer))]
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] protected Material m_Material;
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] bool m_RaycastTarget = true;

		/// <summary>
		/// A new Material is made on each access here, while Unity hands back one shared default UI
		/// material.
		/// </summary>
		public static Material defaultGraphicMaterial { get { return new Material(Shader.Find("UI/Default")); } }
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
		public virtual Material material { get { return m_Material ?? defaultMaterial; } set { m_Material = value; } }
		public virtual Material defaultMaterial { get { return defaultGraphicMaterial; } }
		public virtual Material materialForRendering { get { return material; } }
		public virtual Texture mainTexture { get { return null; } }
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
		public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
		public CanvasRenderer canvasRenderer { get { CanvasRenderer r = GetComponent<CanvasRenderer>(); return r != null ? r : gameObject.AddComponent<CanvasRenderer>(); } }
		/// <summary>
		/// Only the sibling index among its parent's children here; Unity reports the graphic's
		/// absolute draw depth across the whole canvas.
		/// </summary>
		public int depth { get { return transform.GetSiblingIndex(); } }

		public virtual void SetAllDirty() { SetVerticesDirty(); SetMaterialDirty(); SetLayoutDirty(); }
		public virtual void SetLayoutDirty() { }
		public virtual void SetVerticesDirty() { }
		public virtual void SetMaterialDirty() { }
		public virtual void SetNativeSize() { }
		public virtual void Rebuild(CanvasUpdate update) { }
		/// <summary>
		/// The screen point and camera are ignored here, so any active, enabled raycast target
		/// counts as hit; Unity also asks parent raycast filters such as Image alpha tests and
		/// CanvasGroup.blocksRaycasts.
		/// </summary>
		public virtual bool Raycast(Vector2 sp, Camera eventCamera) { return isActiveAndEnabled && raycastTarget; }
		protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
		/// <summary>
		/// Sets Graphic.color at once and ignores duration; Unity leaves color alone and tweens the
		/// CanvasRenderer's color over the duration. When useAlpha is false the current alpha is
		/// kept, e.g. a target of (1,0,0,0.2) on a graphic with alpha 0.8 gives (1,0,0,0.8).
		/// </summary>
		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { color = useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, color.a); }
		/// <summary>
		/// Applied at once with no tween, unlike Unity, which fades over the duration.
		/// </summary>
		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { canvasRenderer.SetAlpha(alpha); }
	}

	public abstract class MaskableGraphic : Graphic, IMaskable
	{
		[SerializeField] bool m_Maskable = true;
		public bool maskable { get { return m_Maskable; } set { m_Maskable = value; } }
		public virtual void RecalculateMasking() { }
		public virtual void RecalculateClipping() { }
	}

	public class Text : MaskableGraphic, ILayoutElement
	{
		[SerializeField] string m_Text = "";
		[SerializeField] Font m_Font;
		[SerializeField] int m_FontSize = 14;
		[SerializeField] FontStyle m_FontStyle;
		[SerializeField] TextAnchor m_Alignment;
		[SerializeField] bool m_RichText = true;
		[SerializeField] bool m_BestFit;
		[SerializeField] int m_MinSize = 10;
		[SerializeField] int m_MaxSize = 40;
		[SerializeField] float m_LineSpacing = 1f;
		[SerializeField] HorizontalWrapMode m_HorizontalOverflow;
		[SerializeField] VerticalWrapMode m_VerticalOverflow;

		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public Font font { get { return m_Font; } set { m_Font = value; } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
		public FontStyle fontStyle { get { return m_FontStyle; } set { m_FontStyle = value; } }
		public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }
		public bool supportRichText { get { return m_RichText; } set { m_RichText = value; } }
		public bool resizeTextForBestFit { get { return m_BestFit; } set { m_BestFit = value; } }
		public int resizeTextMinSize { get { return m_MinSize; } set { m_MinSize = value; } }
		public int resizeTextMaxSize { get { return m_MaxSize; } set { m_MaxSize = value; } }
		public float lineSpacing { get { return m_LineSpacing; } set { m_LineSpacing = value; } }
		public HorizontalWrapMode horizontalOverflow { get { return m_HorizontalOverflow; } set { m_HorizontalOverflow = value; } }
		public VerticalWrapMode verticalOverflow { get { return m_VerticalOverflow; } set { m_VerticalOverflow = value; } }
		public bool alignByGeometry { get; set; }
		/// <summary>
		/// Fixed at 1; Unity derives it from the canvas scale factor and the font.
		/// </summary>
		public float pixelsPerUnit { get { return 1f; } }

		/// <summary>A rough measure with no font: half the font size per character, longest line.</summary>
		public virtual float preferredWidth
		{
			get
			{
				int longest = 0;
				foreach (string line in m_Text.Split('\n')) longest = Math.Max(longest, line.Length);
				return longest * m_FontSize * 0.5f;
			}
		}
		/// <summary>
		/// Line count times font size times line spacing, e.g. "a\nb" at size 14 and spacing 1
		/// gives 28, where Unity measures the laid-out text with the font.
		/// </summary>
		public virtual float preferredHeight { get { return m_Text.Split('\n').Length * m_FontSize * m_LineSpacing; } }
	}

	public class Image : MaskableGraphic, ILayoutElement, ICanvasRaycastFilter
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
		public enum OriginHorizontal { Left, Right }
		public enum OriginVertical { Bottom, Top }
		public enum Origin90 { BottomLeft, TopLeft, TopRight, BottomRight }
		public enum Origin180 { Bottom, Left, Top, Right }
		public enum Origin360 { Bottom, Right, Top, Left }

		[SerializeField] Sprite m_Sprite;
		[NonSerialized] Sprite m_OverrideSprite;
		[SerializeField] Type m_Type;
		[SerializeField] bool m_PreserveAspect;
		[SerializeField] bool m_FillCenter = true;
		[SerializeField] FillMethod m_FillMethod = FillMethod.Radial360;
		[SerializeField] float m_FillAmount = 1f;
		[SerializeField] bool m_FillClockwise = true;
		[SerializeField] int m_FillOrigin;
		[SerializeField] float m_AlphaHitTestMinimumThreshold;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Sprite overrideSprite { get { return m_OverrideSprite ?? m_Sprite; } set { m_OverrideSprite = value; } }
		public Type type { get { return m_Type; } set { m_Type = value; } }
		public bool preserveAspect { get { return m_PreserveAspect; } set { m_PreserveAspect = value; } }
		public bool fillCenter { get { return m_FillCenter; } set { m_FillCenter = value; } }
		public FillMethod fillMethod { get { return m_FillMethod; } set { m_FillMethod = value; } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
		public bool fillClockwise { get { return m_FillClockwise; } set { m_FillClockwise = value; } }
		public int fillOrigin { get { return m_FillOrigin; } set { m_FillOrigin = value; } }
		public float alphaHitTestMinimumThreshold { get { return m_AlphaHitTestMinimumThreshold; } set { m_AlphaHitTestMinimumThreshold = value; } }
		[Obsolete] public float eventAlphaThreshold { get { return 1f - m_AlphaHitTestMinimumThreshold; } set { m_AlphaHitTestMinimumThreshold = 1f - value; } }
		public override Texture mainTexture { get { return overrideSprite == null ? null : overrideSprite.texture; } }
		public bool hasBorder { get { return overrideSprite != null && overrideSprite.border.sqrMagnitude() > 0f; } }
		public float preferredWidth { get { return overrideSprite == null ? 0f : overrideSprite.rect.width; } }
		public float preferredHeight { get { return overrideSprite == null ? 0f : overrideSprite.rect.height; } }

		/// <summary>Sizes the rectangle to the sprite's pixel size.</summary>
		public override void SetNativeSize()
		{
			// Uses the sprite's pixel rect as is; Unity divides it by the sprite's pixels per unit
			// over the canvas reference pixels per unit.
			if (overrideSprite == null) return;
			rectTransform.anchorMax = rectTransform.anchorMin;
			rectTransform.sizeDelta = overrideSprite.rect.size;
		}
		/// <summary>
		/// Always true here; Unity rejects points whose sprite alpha is under
		/// alphaHitTestMinimumThreshold when that threshold is above 0.
		/// </summary>
		public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) { return true; }
	}

	static class Vector4Extensions
	{
		internal static float sqrMagnitude(this Vector4 v) { return v.x * v.x + v.y * v.y + v.z * v.z + v.w * v.w; }
	}

	public class RawImage : MaskableGraphic
	{
		[SerializeField] Texture m_Texture;
		[SerializeField] Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);
		public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
		public Rect uvRect { get { return m_UVRect; } set { m_UVRect = value; } }
		public override Texture mainTexture { get { return m_Texture; } }
	}

	[Serializable]
	public struct ColorBlock
	{
		public Color normalColor { get; set; }
		public Color highlightedColor { get; set; }
		public Color pressedColor { get; set; }
		public Color disabledColor { get; set; }
		public float colorMultiplier { get; set; }
		public float fadeDuration { get; set; }
		public static ColorBlock defaultColorBlock
		{
			get { return new ColorBlock { normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f), pressedColor = new Color(0.78f, 0.78f, 0.78f), disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f), colorMultiplier = 1f, fadeDuration = 0.1f }; }
		}
	}

	[Serializable]
	public struct SpriteState
	{
		public Sprite highlightedSprite { get; set; }
		public Sprite pressedSprite { get; set; }
		public Sprite disabledSprite { get; set; }
	}

	[Serializable]
	public class AnimationTriggers
	{
		public string normalTrigger { get; set; } = "Normal";
		public string highlightedTrigger { get; set; } = "Highlighted";
		public string pressedTrigger { get; set; } = "Pressed";
		public string disabledTrigger { get; set; } = "Disabled";
	}

	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		public enum Transition { None, ColorTint, SpriteSwap, Animation }

		[SerializeField] bool m_Interactable = true;
		[SerializeField] Transition m_Transition = Transition.ColorTint;
		[SerializeField] Graphic m_TargetGraphic;
		[SerializeField] ColorBlock m_Colors = ColorBlock.defaultColorBlock;
		[SerializeField] SpriteState m_SpriteState;
		[SerializeField] AnimationTriggers m_AnimationTriggers = new AnimationTriggers();
		bool pressed;

		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public Transition transition { get { return m_Transition; } set { m_Transition = value; } }
		public Graphic targetGraphic { get { return m_TargetGraphic; } set { m_TargetGraphic = value; } }
		public Image image { get { return m_TargetGraphic as Image; } set { m_TargetGraphic = value; } }
		public ColorBlock colors { get { return m_Colors; } set { m_Colors = value; } }
		public SpriteState spriteState { get { return m_SpriteState; } set { m_SpriteState = value; } }
		public AnimationTriggers animationTriggers { get { return m_AnimationTriggers; } set { m_AnimationTriggers = value; } }
		public Animator animator { get { return GetComponent<Animator>(); } }
		protected bool IsPressed() { return pressed && IsActive(); }

		/// <summary>Interactable itself and not inside a CanvasGroup that forbids it.</summary>
		public virtual bool IsInteractable()
		{
			if (!m_Interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup g = t.GetComponent<CanvasGroup>();
				if (g != null && g.enabled)
				{
					if (!g.interactable) return false;
					if (g.ignoreParentGroups) break;
				}
			}
			return true;
		}
		public virtual void Select() { EventSystem.current.SetSelectedGameObject(gameObject); }
		/// <summary>
		/// Unity also ignores buttons other than the left, selects this object through the
		/// EventSystem and runs the pressed transition; this stub only records the press.
		/// </summary>
		public virtual void OnPointerDown(PointerEventData eventData) { if (IsInteractable()) pressed = true; }
		public virtual void OnPointerUp(PointerEventData eventData) { pressed = false; }
		/// <summary>
		/// Empty here, so no color tint, sprite swap or animation trigger is ever applied, unlike
		/// Unity's state transitions.
		/// </summary>
		public virtual void OnPointerEnter(PointerEventData eventData) { }
		public virtual void OnPointerExit(PointerEventData eventData) { }
		public virtual void OnSelect(BaseEventData eventData) { }
		public virtual void OnDeselect(BaseEventData eventData) { }
	}

	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

		void Press()
		{
			if (!IsActive() || !IsInteractable()) return;
			m_OnClick.Invoke();
		}
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			Press();
		}
		public virtual void OnSubmit(BaseEventData eventData) { Press(); }
	}

	public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
	{
		public enum ToggleTransition { None, Fade }

		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		[SerializeField] bool m_IsOn;
		[SerializeField] ToggleGroup m_Group;
		[SerializeField] Graphic m_Graphic;
		[SerializeField] ToggleEvent m_OnValueChanged = new ToggleEvent();

		public ToggleTransition toggleTransition { get; set; } = ToggleTransition.Fade;
		public Graphic graphic { get { return m_Graphic; } set { m_Graphic = value; } }
		public ToggleEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				if (m_Group != null) m_Group.UnregisterToggle(this);
				m_Group = value;
				if (m_Group != null && IsActive()) m_Group.RegisterToggle(this);
				if (m_Group != null && m_IsOn && IsActive()) m_Group.NotifyToggleOn(this);
			}
		}
		public bool isOn { get { return m_IsOn; } set { Set(value, true); } }

		internal void Set(bool value, bool sendCallback)
		{
			if (m_IsOn == value) return;
			m_IsOn = value;
			if (m_Group != null && IsActive())
			{
				if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
				{
					m_IsOn = true;
					m_Group.NotifyToggleOn(this);
				}
			}
			// Alpha is set at once; Unity fades the graphic when toggleTransition is Fade.
			if (m_Graphic != null) m_Graphic.canvasRenderer.SetAlpha(m_IsOn ? 1f : 0f);
			if (sendCallback) m_OnValueChanged.Invoke(m_IsOn);
		}
		protected override void OnEnable() { if (m_Group != null) m_Group.RegisterToggle(this); }
		protected override void OnDisable() { if (m_Group != null) m_Group.UnregisterToggle(this); }
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable()) return;
			isOn = !isOn;
		}
		public virtual void OnSubmit(BaseEventData eventData) { if (IsActive() && IsInteractable()) isOn = !isOn; }
	}

	public class ToggleGroup : UIBehaviour
	{
		[SerializeField] bool m_AllowSwitchOff;
		readonly List<Toggle> toggles = new List<Toggle>();

		public bool allowSwitchOff { get { return m_AllowSwitchOff; } set { m_AllowSwitchOff = value; } }
		public void RegisterToggle(Toggle toggle) { if (!toggles.Contains(toggle)) toggles.Add(toggle); }
		public void UnregisterToggle(Toggle toggle) { toggles.Remove(toggle); }
		public void NotifyToggleOn(Toggle toggle)
		{
			// No check that the toggle is registered here; Unity throws an ArgumentException for a
			// toggle that is not in the group.
			foreach (Toggle t in toggles.ToArray()) if (t != toggle) t.isOn = false;
		}
		public bool AnyTogglesOn() { return toggles.Exists(t => t.isOn); }
		public IEnumerable<Toggle> ActiveToggles() { return toggles.FindAll(t => t.isOn); }
		public void SetAllTogglesOff() { bool old = m_AllowSwitchOff; m_AllowSwitchOff = true; foreach (Toggle t in toggles.ToArray()) t.isOn = false; m_AllowSwitchOff = old; }
	}

	public class InputField : Selectable, IPointerClickHandler, ISubmitHandler
	{
		public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
		public enum InputType { Standard, AutoCorrect, Password }
		public enum CharacterValidation { None, Integer, Decimal, Alphanumeric, Name, EmailAddress }
		public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }

		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }
		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		[SerializeField] string m_Text = "";
		[SerializeField] Text m_TextComponent;
		[SerializeField] Graphic m_Placeholder;
		[SerializeField] int m_CharacterLimit;
		[SerializeField] ContentType m_ContentType;
		[SerializeField] LineType m_LineType;
		[SerializeField] bool m_ReadOnly;
		[SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
		[SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
		bool focused;

		/// <summary>Setting the text (cut to characterLimit) updates the text component and fires onValueChanged.</summary>
		public string text
		{
			get { return m_Text; }
			set
			{
				string v = value ?? "";
				// Only the character limit is applied; Unity also filters the value by
				// characterValidation and contentType and by line type. The placeholder is never
				// shown or hidden here.
				if (m_CharacterLimit > 0 && v.Length > m_CharacterLimit) v = v.Substring(0, m_CharacterLimit);
				if (v == m_Text) return;
				m_Text = v;
				if (m_TextComponent != null) m_TextComponent.text = m_ContentType == ContentType.Password ? new string('*', v.Length) : v;
				m_OnValueChanged.Invoke(m_Text);
			}
		}
		public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; } }
		public Graphic placeholder { get { return m_Placeholder; } set { m_Placeholder = value; } }
		public int characterLimit { get { return m_CharacterLimit; } set { m_CharacterLimit = value; } }
		public ContentType contentType { get { return m_ContentType; } set { m_ContentType = value; } }
		public InputType inputType { get; set; }
		public CharacterValidation characterValidation { get; set; }
		public TouchScreenKeyboardType keyboardType { get; set; }
		public LineType lineType { get { return m_LineType; } set { m_LineType = value; } }
		public bool multiLine { get { return m_LineType != LineType.SingleLine; } }
		public bool readOnly { get { return m_ReadOnly; } set { m_ReadOnly = value; } }
		public bool isFocused { get { return focused; } }
		public int caretPosition { get; set; }
		public bool shouldHideMobileInput { get; set; }
		public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
		public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		[Obsolete] public OnChangeEvent onValueChange { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		/// <summary>
		/// Focus is set at once; Unity activates the field on a later frame and may open a touch
		/// keyboard.
		/// </summary>
		public void ActivateInputField() { focused = IsActive() && IsInteractable(); }
		/// <summary>Ends an edit: fires onEndEdit with the text, as Unity does when focus leaves.</summary>
		public void DeactivateInputField()
		{
			if (!focused) return;
			focused = false;
			m_OnEndEdit.Invoke(m_Text);
		}
		/// <summary>
		/// Does nothing here; the label is already written by the text setter.
		/// </summary>
		public void ForceLabelUpdate() { }
		public virtual void OnPointerClick(PointerEventData eventData) { ActivateInputField(); }
		public virtual void OnSubmit(BaseEventData eventData) { ActivateInputField(); }
		public override void OnDeselect(BaseEventData eventData) { DeactivateInputField(); }
	}

	public class Slider : Selectable
	{
		public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		[SerializeField] float m_MinValue;
		[SerializeField] float m_MaxValue = 1f;
		[SerializeField] bool m_WholeNumbers;
		[SerializeField] float m_Value;
		[SerializeField] RectTransform m_FillRect;
		[SerializeField] RectTransform m_HandleRect;
		[SerializeField] Direction m_Direction;
		[SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

		public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value, true); } }
		public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value, true); } }
		public bool wholeNumbers { get { return m_WholeNumbers; } set { m_WholeNumbers = value; Set(m_Value, true); } }
		public Direction direction { get { return m_Direction; } set { m_Direction = value; } }
		public RectTransform fillRect { get { return m_FillRect; } set { m_FillRect = value; } }
		public RectTransform handleRect { get { return m_HandleRect; } set { m_HandleRect = value; } }
		public virtual float value { get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; } set { Set(value, true); } }
		public float normalizedValue
		{
			get { return Mathf.Approximately(m_MinValue, m_MaxValue) ? 0f : Mathf.InverseLerp(m_MinValue, m_MaxValue, value); }
			set { this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); }
		}
		public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		protected virtual void Set(float input, bool sendCallback)
		{
			float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
			if (m_WholeNumbers) v = Mathf.Round(v);
			if (m_Value == v) return;
			// fillRect and handleRect are never moved here, unlike Unity, which repositions them
			// whenever the value changes.
			m_Value = v;
			if (sendCallback) m_OnValueChanged.Invoke(v);
		}
	}

	public class Scrollbar : Selectable
	{
		public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

		[Serializable]
		public class ScrollEvent : UnityEvent<float> { }

		[SerializeField] float m_Value;
		[SerializeField] float m_Size = 0.2f;
		[SerializeField] int m_NumberOfSteps;
		[SerializeField] Direction m_Direction;
		[SerializeField] ScrollEvent m_OnValueChanged = new ScrollEvent();

		public Direction direction { get { return m_Direction; } set { m_Direction = value; } }
		public float size { get { return m_Size; } set { m_Size = Mathf.Clamp01(value); } }
		public int numberOfSteps { get { return m_NumberOfSteps; } set { m_NumberOfSteps = value; } }
		public float value
		{
			get
			{
				float v = m_Value;
				if (m_NumberOfSteps > 1) v = Mathf.Round(v * (m_NumberOfSteps - 1)) / (m_NumberOfSteps - 1);
				return v;
			}
			set
			{
				float v = Mathf.Clamp01(value);
				if (v == m_Value) return;
				m_Value = v;
				// No handle is moved and no linked ScrollRect is updated here.
				m_OnValueChanged.Invoke(this.value);
			}
		}
		public ScrollEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
	}

	public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }
		public enum ScrollbarVisibility { Permanent, AutoHide, AutoHideAndExpandViewport }

		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		[SerializeField] RectTransform m_Content;
		[SerializeField] RectTransform m_Viewport;
		[SerializeField] bool m_Horizontal = true;
		[SerializeField] bool m_Vertical = true;
		[SerializeField] MovementType m_MovementType = MovementType.Elastic;
		[SerializeField] float m_Elasticity = 0.1f;
		[SerializeField] bool m_Inertia = true;
		[SerializeField] float m_DecelerationRate = 0.135f;
		[SerializeField] float m_ScrollSensitivity = 1f;
		[SerializeField] Scrollbar m_HorizontalScrollbar;
		[SerializeField] Scrollbar m_VerticalScrollbar;
		[SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
		/// <summary>
		/// Only cleared or set from outside; with no per-frame movement this stub has no inertia or
		/// elastic return, so the velocity never moves the content.
		/// </summary>
		Vector2 velocityOf;

		/// <summary>The scrolled content; a scene would have set it, so a missing one is made as
		/// "Viewport/Content" under this object on first use.</summary>
		public RectTransform content
		{
			get
			{
				// Unity leaves an unset content null; only this stub builds one.
				if (m_Content == null)
				{
					GameObject c = new GameObject("Content");
					c.transform.SetParent(viewport, false);
					m_Content = (RectTransform)c.transform;
				}
				return m_Content;
			}
			set { m_Content = value; }
		}
		public RectTransform viewport
		{
			get
			{
				if (m_Viewport == null && m_Content == null)
				{
					GameObject v = new GameObject("Viewport");
					v.transform.SetParent(transform, false);
					m_Viewport = (RectTransform)v.transform;
				}
				return m_Viewport ?? (RectTransform)transform;
			}
			set { m_Viewport = value; }
		}
		public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
		public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
		public MovementType movementType { get { return m_MovementType; } set { m_MovementType = value; } }
		public float elasticity { get { return m_Elasticity; } set { m_Elasticity = value; } }
		public bool inertia { get { return m_Inertia; } set { m_Inertia = value; } }
		public float decelerationRate { get { return m_DecelerationRate; } set { m_DecelerationRate = value; } }
		public float scrollSensitivity { get { return m_ScrollSensitivity; } set { m_ScrollSensitivity = value; } }
		/// <summary>
		/// Scrollbars assigned here are never synced with the content position, unlike Unity, which
		/// keeps their value and size in step.
		/// </summary>
		public Scrollbar horizontalScrollbar { get { return m_HorizontalScrollbar; } set { m_HorizontalScrollbar = value; } }
		public Scrollbar verticalScrollbar { get { return m_VerticalScrollbar; } set { m_VerticalScrollbar = value; } }
		public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public Vector2 velocity { get { return velocityOf; } set { velocityOf = value; } }

		/// <summary>0 at the content's left (bottom) end, 1 at its right (top) end, from where the content
		/// sits in the viewport, as Unity computes it.</summary>
		float GetNormalized(int axis)
		{
			Rect view = viewport.rect, c = content.rect;
			Vector2 offset = (Vector2)content.localPosition;
			float contentMin = c.min[axis] + offset[axis], viewMin = view.min[axis];
			float hidden = c.size[axis] - view.size[axis];
			if (hidden <= 0f) return viewMin > contentMin ? 1f : 0f;
			return (viewMin - contentMin) / hidden;
		}
		void SetNormalized(float value, int axis)
		{
			Rect view = viewport.rect, c = content.rect;
			float hidden = c.size[axis] - view.size[axis];
			float contentMin = view.min[axis] - value * hidden;
			Vector3 p = content.localPosition;
			float newPos = contentMin - c.min[axis];
			if (Mathf.Abs(p[axis] - newPos) > 0.01f)
			{
				p[axis] = newPos;
				content.localPosition = p;
				velocityOf[axis] = 0f;
				m_OnValueChanged.Invoke(normalizedPosition);
			}
		}
		public float horizontalNormalizedPosition { get { return GetNormalized(0); } set { SetNormalized(value, 0); } }
		public float verticalNormalizedPosition { get { return GetNormalized(1); } set { SetNormalized(value, 1); } }
		public Vector2 normalizedPosition
		{
			get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
			set { SetNormalized(value.x, 0); SetNormalized(value.y, 1); }
		}
		public void StopMovement() { velocityOf = Vector2.zero; }
		public virtual void OnInitializePotentialDrag(PointerEventData eventData) { velocityOf = Vector2.zero; }
		public virtual void OnBeginDrag(PointerEventData eventData) { }
		/// <summary>
		/// Unity ignores non-left buttons and inactive rects, follows the pointer from the drag
		/// start in local space and clamps or springs back per movementType; here the raw delta is
		/// added with no limit.
		/// </summary>
		public virtual void OnDrag(PointerEventData eventData)
		{
			Vector2 d = eventData.delta;
			if (!m_Horizontal) d.x = 0f;
			if (!m_Vertical) d.y = 0f;
			content.anchoredPosition += d;
			m_OnValueChanged.Invoke(normalizedPosition);
		}
		public virtual void OnEndDrag(PointerEventData eventData) { }
		/// <summary>
		/// Empty, so the wheel never scrolls, unlike Unity, which moves content by scrollDelta
		/// times scrollSensitivity.
		/// </summary>
		public virtual void OnScroll(PointerEventData data) { }
		public virtual void Rebuild(CanvasUpdate executing) { }
	}

	[Serializable]
	public class RectOffset
	{
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
		public int left { get; set; }
		public int right { get; set; }
		public int top { get; set; }
		public int bottom { get; set; }
		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }
	}

	/// <summary>Places its active children in its rectangle when a layout is rebuilt (LayoutRebuilder,
	/// or each LateUpdate as Unity's canvas does) and reports the size they need.</summary>
	public abstract class LayoutGroup : UIBehaviour, ILayoutElement
	{
		[SerializeField] protected RectOffset m_Padding = new RectOffset();
		[SerializeField] protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

		public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }
		public TextAnchor childAlignment { get { return m_ChildAlignment; } set { m_ChildAlignment = value; } }
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
		public virtual float preferredWidth { get { return Measure().x; } }
		public virtual float preferredHeight { get { return Measure().y; } }
		public virtual float minWidth { get { return preferredWidth; } }
		public virtual float minHeight { get { return preferredHeight; } }

		protected List<RectTransform> rectChildren
		{
			get
			{
				List<RectTransform> l = new List<RectTransform>();
				foreach (Transform t in transform)
				{
					if (!t.gameObject.activeInHierarchy) continue;
					LayoutElement e = t.GetComponent<LayoutElement>();
					if (e != null && e.ignoreLayout) continue;
					l.Add((RectTransform)t);
				}
				return l;
			}
		}

		/// <summary>
		/// The LayoutElement's preferred size if set (0 or more), else the child's current rect
		/// size; Unity also weighs min and flexible sizes and other layout components.
		/// </summary>
		internal static float Size(RectTransform r, int axis)
		{
			LayoutElement e = r.GetComponent<LayoutElement>();
			float p = e == null ? -1f : (axis == 0 ? e.preferredWidth : e.preferredHeight);
			return p >= 0f ? p : r.rect.size[axis];
		}

		/// <summary>The width and height the children need with padding and spacing.</summary>
		protected abstract Vector2 Measure();
		/// <summary>Places each child; the top left of the content area is (padding.left, -padding.top).</summary>
		protected abstract void Place();

		public virtual void SetLayoutHorizontal() { Place(); }
		public virtual void SetLayoutVertical() { Place(); }
		public virtual void CalculateLayoutInputHorizontal() { }
		public virtual void CalculateLayoutInputVertical() { }
		protected virtual void LateUpdate() { Place(); }

		protected void PlaceChild(RectTransform child, float left, float top)
		{
			child.anchorMin = new Vector2(0f, 1f);
			child.anchorMax = new Vector2(0f, 1f);
			Vector2 size = child.sizeDelta;
			// childAlignment is never read, so children always start at the padded top-left
			// corner; Unity offsets them when the content is smaller than the rect.
			child.anchoredPosition = new Vector2(left + size.x * child.pivot.x, -top - size.y * (1f - child.pivot.y));
		}
	}

	public class GridLayoutGroup : LayoutGroup
	{
		public enum Corner { UpperLeft, UpperRight, LowerLeft, LowerRight }
		public enum Axis { Horizontal, Vertical }
		public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

		[SerializeField] Corner m_StartCorner;
		[SerializeField] Axis m_StartAxis;
		[SerializeField] Vector2 m_CellSize = new Vector2(100f, 100f);
		[SerializeField] Vector2 m_Spacing = Vector2.zero;
		[SerializeField] Constraint m_Constraint;
		[SerializeField] int m_ConstraintCount = 2;

		public Corner startCorner { get { return m_StartCorner; } set { m_StartCorner = value; } }
		public Axis startAxis { get { return m_StartAxis; } set { m_StartAxis = value; } }
		public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }
		public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }
		public Constraint constraint { get { return m_Constraint; } set { m_Constraint = value; } }
		public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = Math.Max(1, value); } }

		/// <summary>Columns and rows for n children.</summary>
		void Grid(int n, out int cols, out int rows)
		{
			if (m_Constraint == Constraint.FixedColumnCount) { cols = m_ConstraintCount; rows = Math.Max(1, (n + cols - 1) / cols); return; }
			if (m_Constraint == Constraint.FixedRowCount) { rows = m_ConstraintCount; cols = Math.Max(1, (n + rows - 1) / rows); return; }
			float width = rectTransform.rect.width - m_Padding.horizontal;
			// Flexible case: a 330-wide rect with padding 10, cells 100 and spacing 10 fits (320 +
			// 10 + 0.001) / 110, floored to 3 columns.
			cols = Math.Max(1, Mathf.FloorToInt((width + m_Spacing.x + 0.001f) / (m_CellSize.x + m_Spacing.x)));
			if (m_StartAxis == Axis.Horizontal) rows = Math.Max(1, (n + cols - 1) / cols);
			else
			{
				float height = rectTransform.rect.height - m_Padding.vertical;
				rows = Math.Max(1, Mathf.FloorToInt((height + m_Spacing.y + 0.001f) / (m_CellSize.y + m_Spacing.y)));
				cols = Math.Max(1, (n + rows - 1) / rows);
			}
		}

		protected override Vector2 Measure()
		{
			int cols, rows;
			Grid(rectChildren.Count, out cols, out rows);
			return new Vector2(m_Padding.horizontal + cols * m_CellSize.x + (cols - 1) * m_Spacing.x, m_Padding.vertical + rows * m_CellSize.y + (rows - 1) * m_Spacing.y);
		}

		protected override void Place()
		{
			List<RectTransform> children = rectChildren;
			int cols, rows;
			Grid(children.Count, out cols, out rows);
			for (int i = 0; i < children.Count; i++)
			{
				int col = m_StartAxis == Axis.Horizontal ? i % cols : i / rows;
				int row = m_StartAxis == Axis.Horizontal ? i / cols : i % rows;
				// Unity also shifts the whole grid by childAlignment within the padded area; this
				// stub does not.
				if (m_StartCorner == Corner.UpperRight || m_StartCorner == Corner.LowerRight) col = cols - 1 - col;
				if (m_StartCorner == Corner.LowerLeft || m_StartCorner == Corner.LowerRight) row = rows - 1 - row;
				children[i].sizeDelta = m_CellSize;
				PlaceChild(children[i], m_Padding.left + col * (m_CellSize.x + m_Spacing.x), m_Padding.top + row * (m_CellSize.y + m_Spacing.y));
			}
		}
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		[SerializeField] protected float m_Spacing;
		[SerializeField] protected bool m_ChildForceExpandWidth = true;
		[SerializeField] protected bool m_ChildForceExpandHeight = true;
		[SerializeField] protected bool m_ChildControlWidth = true;
		[SerializeField] protected bool m_ChildControlHeight = true;

		public float spacing { get { return m_Spacing; } set { m_Spacing = value; } }
		public bool childForceExpandWidth { get { return m_ChildForceExpandWidth; } set { m_ChildForceExpandWidth = value; } }
		public bool childForceExpandHeight { get { return m_ChildForceExpandHeight; } set { m_ChildForceExpandHeight = value; } }
		public bool childControlWidth { get { return m_ChildControlWidth; } set { m_ChildControlWidth = value; } }
		public bool childControlHeight { get { return m_ChildControlHeight; } set { m_ChildControlHeight = value; } }

		protected Vector2 MeasureAlong(int axis)
		{
			float along = 0f, across = 0f;
			List<RectTransform> children = rectChildren;
			foreach (RectTransform c in children) { along += Size(c, axis); across = Mathf.Max(across, Size(c, 1 - axis)); }
			along += Math.Max(0, children.Count - 1) * m_Spacing;
			Vector2 r = Vector2.zero;
			r[axis] = along + (axis == 0 ? m_Padding.horizontal : m_Padding.vertical);
			r[1 - axis] = across + (axis == 0 ? m_Padding.vertical : m_Padding.horizontal);
			return r;
		}

		/// <summary>
		/// childControlWidth, childControlHeight, childForceExpand and childAlignment are not read;
		/// each child keeps its preferred or current size, while Unity sizes children from those
		/// settings and spreads spare space among them.
		/// </summary>
		protected void PlaceAlong(int axis)
		{
			float pos = axis == 0 ? m_Padding.left : m_Padding.top;
			foreach (RectTransform c in rectChildren)
			{
				float w = Size(c, 0), h = Size(c, 1);
				c.sizeDelta = new Vector2(w, h);
				if (axis == 0) PlaceChild(c, pos, m_Padding.top); else PlaceChild(c, m_Padding.left, pos);
				pos += (axis == 0 ? w : h) + m_Spacing;
			}
		}
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
		protected override Vector2 Measure() { return MeasureAlong(0); }
		protected override void Place() { PlaceAlong(0); }
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
		protected override Vector2 Measure() { return MeasureAlong(1); }
		protected override void Place() { PlaceAlong(1); }
	}

	public class LayoutElement : UIBehaviour, ILayoutElement
	{
		[SerializeField] bool m_IgnoreLayout;
		[SerializeField] float m_MinWidth = -1f;
		[SerializeField] float m_MinHeight = -1f;
		[SerializeField] float m_PreferredWidth = -1f;
		[SerializeField] float m_PreferredHeight = -1f;
		[SerializeField] float m_FlexibleWidth = -1f;
		[SerializeField] float m_FlexibleHeight = -1f;

		public bool ignoreLayout { get { return m_IgnoreLayout; } set { m_IgnoreLayout = value; } }
		public float minWidth { get { return m_MinWidth; } set { m_MinWidth = value; } }
		public float minHeight { get { return m_MinHeight; } set { m_MinHeight = value; } }
		public float preferredWidth { get { return m_PreferredWidth; } set { m_PreferredWidth = value; } }
		public float preferredHeight { get { return m_PreferredHeight; } set { m_PreferredHeight = value; } }
		public float flexibleWidth { get { return m_FlexibleWidth; } set { m_FlexibleWidth = value; } }
		public float flexibleHeight { get { return m_FlexibleHeight; } set { m_FlexibleHeight = value; } }
	}

	/// <summary>Sizes its rectangle to what its layout group (or text, or image) prefers, when a layout
	/// is rebuilt or each LateUpdate.</summary>
	public class ContentSizeFitter : UIBehaviour
	{
		public enum FitMode { Unconstrained, MinSize, PreferredSize }

		[SerializeField] FitMode m_HorizontalFit;
		[SerializeField] FitMode m_VerticalFit;

		public FitMode horizontalFit { get { return m_HorizontalFit; } set { m_HorizontalFit = value; } }
		public FitMode verticalFit { get { return m_VerticalFit; } set { m_VerticalFit = value; } }

		public virtual void SetLayoutHorizontal() { Fit(0, m_HorizontalFit); }
		public virtual void SetLayoutVertical() { Fit(1, m_VerticalFit); }
		protected virtual void LateUpdate() { SetLayoutHorizontal(); SetLayoutVertical(); }

		void Fit(int axis, FitMode mode)
		{
			if (mode == FitMode.Unconstrained) return;
			// Only the first layout component is read, and MinSize is fitted to the preferred size
			// here; Unity uses the min size for MinSize and the best value across all layout
			// components.
			ILayoutElement e = GetComponent<LayoutGroup>() ?? GetComponent<ILayoutElement>();
			if (e == null) return;
			RectTransform r = (RectTransform)transform;
			r.SetSizeWithCurrentAnchors((RectTransform.Axis)axis, axis == 0 ? e.preferredWidth : e.preferredHeight);
		}
	}

	/// <summary>
	/// Does nothing here; Unity resizes the rect to keep aspectRatio under the chosen mode.
	/// </summary>
	public class AspectRatioFitter : UIBehaviour
	{
		public enum AspectMode { None, WidthControlsHeight, HeightControlsWidth, FitInParent, EnvelopeParent }
		public AspectMode aspectMode { get; set; }
		public float aspectRatio { get; set; } = 1f;
	}

	public static class LayoutRebuilder
	{
		/// <summary>Lays out the rectangle's children (and theirs first) and fits its size, at once.</summary>
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
		{
			// Children are laid out before their parent here; Unity computes sizes bottom-up but
			// sets layouts top-down, so parents size their children before those children place
			// theirs.
			foreach (Transform child in layoutRoot)
				if (child.gameObject.activeInHierarchy) ForceRebuildLayoutImmediate((RectTransform)child);
			foreach (LayoutGroup g in layoutRoot.GetComponents<LayoutGroup>()) { g.SetLayoutHorizontal(); g.SetLayoutVertical(); }
			foreach (ContentSizeFitter f in layoutRoot.GetComponents<ContentSizeFitter>()) { f.SetLayoutHorizontal(); f.SetLayoutVertical(); }
		}
		/// <summary>
		/// A no-op here; layouts only change on the next LateUpdate or a forced rebuild, where
		/// Unity queues a rebuild for the canvas update.
		/// </summary>
		public static void MarkLayoutForRebuild(RectTransform rect) { }
	}

	public static class LayoutUtility
	{
		/// <summary>
		/// Reads only the first ILayoutElement and returns 0 without one; Unity takes the
		/// highest-priority values across all layout components and never gives less than the min
		/// width.
		/// </summary>
		public static float GetPreferredWidth(RectTransform rect) { ILayoutElement e = rect.GetComponent<ILayoutElement>(); return e == null ? 0f : e.preferredWidth; }
		public static float GetPreferredHeight(RectTransform rect) { ILayoutElement e = rect.GetComponent<ILayoutElement>(); return e == null ? 0f : e.preferredHeight; }
	}

	/// <summary>
	/// Nothing is clipped in this stub; Unity hides children outside the mask graphic.
	/// </summary>
	public class Mask : UIBehaviour
	{
		[SerializeField] bool m_ShowMaskGraphic = true;
		public bool showMaskGraphic { get { return m_ShowMaskGraphic; } set { m_ShowMaskGraphic = value; } }
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
		public Graphic graphic { get { return GetComponent<Graphic>(); } }
		public virtual bool MaskEnabled() { return IsActive() && graphic != null; }
	}

	public class RectMask2D : UIBehaviour
	{
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
		/// <summary>
		/// The local rect here; Unity returns the rect in canvas space.
		/// </summary>
		public Rect canvasRect { get { return rectTransform.rect; } }
	}

	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
		public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }

		[SerializeField] ScaleMode m_UiScaleMode;
		[SerializeField] Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
		[SerializeField] ScreenMatchMode m_ScreenMatchMode;
		[SerializeField] float m_MatchWidthOrHeight;
		/// <summary>
		/// These values are stored but never scale the canvas, unlike Unity.
		/// </summary>
		[SerializeField] float m_ScaleFactor = 1f;

		public ScaleMode uiScaleMode { get { return m_UiScaleMode; } set { m_UiScaleMode = value; } }
		public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }
		public ScreenMatchMode screenMatchMode { get { return m_ScreenMatchMode; } set { m_ScreenMatchMode = value; } }
		public float matchWidthOrHeight { get { return m_MatchWidthOrHeight; } set { m_MatchWidthOrHeight = value; } }
		public float scaleFactor { get { return m_ScaleFactor; } set { m_ScaleFactor = value; } }
		public float referencePixelsPerUnit { get; set; } = 100f;
	}

	public class GraphicRaycaster : BaseRaycaster
	{
		public enum BlockingObjects { None, TwoD, ThreeD, All }
		public bool ignoreReversedGraphics { get; set; } = true;
		public BlockingObjects blockingObjects { get; set; }
		/// <summary>
		/// Appends nothing here, so no graphic is ever found under a pointer; Unity adds each
		/// raycast-target graphic hit.
		/// </summary>
		public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList) { }
	}

	public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
	{
		protected Graphic graphic { get { return GetComponent<Graphic>(); } }
		public abstract void ModifyMesh(VertexHelper vh);
		public virtual void ModifyMesh(Mesh mesh) { }
	}

	public class Shadow : BaseMeshEffect
	{
		[SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
		[SerializeField] Vector2 m_EffectDistance = new Vector2(1f, -1f);
		[SerializeField] bool m_UseGraphicAlpha = true;

		public Color effectColor { get { return m_EffectColor; } set { m_EffectColor = value; } }
		public Vector2 effectDistance { get { return m_EffectDistance; } set { m_EffectDistance = value; } }
		public bool useGraphicAlpha { get { return m_UseGraphicAlpha; } set { m_UseGraphicAlpha = value; } }
		/// <summary>
		/// Empty, so no shadow or outline vertices are added, unlike Unity, which appends offset
		/// copies of the mesh.
		/// </summary>
		public override void ModifyMesh(VertexHelper vh) { }
	}

	public class Outline : Shadow { }

	public struct UIVertex
	{
		public Vector3 position;
		public Vector3 normal;
		public Vector4 tangent;
		public Color32 color;
		public Vector2 uv0;
		public Vector2 uv1;
		public Vector2 uv2;
		public Vector2 uv3;
		public static UIVertex simpleVert { get { return new UIVertex { color = Color.white, normal = Vector3.back, tangent = new Vector4(1f, 0f, 0f, -1f) }; } }
	}

	/// <summary>The vertex list a mesh effect edits: a plain list of vertices and triangle indices.</summary>
	public class VertexHelper : IDisposable
	{
		readonly List<UIVertex> vertices = new List<UIVertex>();
		readonly List<int> indices = new List<int>();

		public int currentVertCount { get { return vertices.Count; } }
		public int currentIndexCount { get { return indices.Count; } }
		public void Clear() { vertices.Clear(); indices.Clear(); }
		public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = vertices[i]; }
		public void SetUIVertex(UIVertex vertex, int i) { vertices[i] = vertex; }
		public void AddVert(UIVertex v) { vertices.Add(v); }
		public void AddVert(Vector3 position, Color32 color, Vector2 uv0) { vertices.Add(new UIVertex { position = position, color = color, uv0 = uv0, normal = Vector3.back }); }
		public void AddTriangle(int idx0, int idx1, int idx2) { indices.Add(idx0); indices.Add(idx1); indices.Add(idx2); }
		public void AddUIVertexQuad(UIVertex[] verts)
		{
			int start = vertices.Count;
			foreach (UIVertex v in verts) vertices.Add(v);
			AddTriangle(start, start + 1, start + 2);
			AddTriangle(start + 2, start + 3, start);
		}
		public void AddUIVertexStream(List<UIVertex> verts, List<int> idx) { int start = vertices.Count; vertices.AddRange(verts); foreach (int i in idx) indices.Add(start + i); }
		public void AddUIVertexTriangleStream(List<UIVertex> verts)
		{
			int start = vertices.Count;
			vertices.AddRange(verts);
			for (int i = 0; i < verts.Count; i++) indices.Add(start + i);
		}
		public void GetUIVertexStream(List<UIVertex> stream)
		{
			stream.Clear();
			foreach (int i in indices) stream.Add(vertices[i]);
		}
		/// <summary>
		/// Leaves the mesh untouched; Unity writes these vertices and indices into it.
		/// </summary>
		public void FillMesh(Mesh mesh) { }
		public void Dispose() { }
	}
}
