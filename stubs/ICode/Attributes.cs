// Stand-in for the ICode kit's inspector attributes: they only mark actions and their fields.
using System;

namespace ICode
{
	public enum Category { Animator, Application, Array, AudioSource, Behaviour, Camera, GameObject }

	public class CategoryAttribute : Attribute { public readonly Category category; public CategoryAttribute(Category category) { this.category = category; } }
	public class TooltipAttribute : Attribute { public readonly string text; public TooltipAttribute(string text) { this.text = text; } }
	public class HelpUrlAttribute : Attribute { public readonly string url; public HelpUrlAttribute(string url) { this.url = url; } }
	public class InspectorLabelAttribute : Attribute { public readonly string label; public InspectorLabelAttribute(string label) { this.label = label; } }
	public class ComponentAttribute : Attribute { public readonly Type type; public ComponentAttribute(Type type) { this.type = type; } }
	public class ParameterTypeAttribute : Attribute {}
	public class SharedAttribute : Attribute {}
	public class SharedPersistentAttribute : Attribute {}
	public class NotRequiredAttribute : Attribute {}
}
