// Stand-in for the PropertyGridEx library (namespace PropertyGridEx): a PropertyGrid showing a list
// of custom items, each optionally with a "..." button calling the item's OnClick, as the editor's
// Action and Event panes use it.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace PropertyGridEx
{
    public class PropertyGridEx : PropertyGrid
    {
        public CustomPropertyCollection Item { get; } = new CustomPropertyCollection();

        /// <summary>When true the grid shows the items of Item.</summary>
        public bool ShowCustomProperties
        {
            get { return SelectedObject == Item; }
            set { SelectedObject = value ? Item : null; }
        }
    }

    public class CustomPropertyCollection : CollectionBase, ICustomTypeDescriptor
    {
        public CustomProperty this[int index] { get { return (CustomProperty)List[index]; } }

        public int Add(string name, object value, bool isReadOnly, string category, string description, bool visible)
        {
            return List.Add(new CustomProperty(name, value, isReadOnly, category, description, visible));
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            PropertyDescriptorCollection list = new PropertyDescriptorCollection(null);
            foreach (CustomProperty p in List)
                if (p.Visible)
                    list.Add(new CustomProperty.CustomPropertyDescriptor(p));
            return list;
        }

        public PropertyDescriptorCollection GetProperties() { return GetProperties(null); }
        public object GetPropertyOwner(PropertyDescriptor pd) { return this; }
        public AttributeCollection GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
        public string GetClassName() { return TypeDescriptor.GetClassName(this, true); }
        public string GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
        public TypeConverter GetConverter() { return TypeDescriptor.GetConverter(this, true); }
        public EventDescriptor GetDefaultEvent() { return null; }
        public PropertyDescriptor GetDefaultProperty() { return null; }
        public object GetEditor(Type editorBaseType) { return null; }
        public EventDescriptorCollection GetEvents() { return EventDescriptorCollection.Empty; }
        public EventDescriptorCollection GetEvents(Attribute[] attributes) { return EventDescriptorCollection.Empty; }
    }

    public class CustomProperty
    {
        internal CustomProperty(string name, object value, bool isReadOnly, string category, string description, bool visible)
        {
            Name = name;
            Value = value;
            IsReadOnly = isReadOnly;
            Category = category;
            Description = description;
            Visible = visible;
        }

        public string Name { get; }
        public object Value { get; set; }
        internal bool IsReadOnly { get; }
        internal string Category { get; }
        internal string Description { get; }
        internal bool Visible { get; }

        /// <summary>Set: the item gets a "..." button calling it.</summary>
        public UICustomEventEditor.OnClick OnClick { get; set; }

        public class CustomPropertyDescriptor : PropertyDescriptor
        {
            readonly CustomProperty property;

            internal CustomPropertyDescriptor(CustomProperty property)
                : base(property.Name, new Attribute[] { new CategoryAttribute(CategoryOf(property)), new DescriptionAttribute(property.Description) })
            {
                this.property = property;
            }

            public object CustomProperty { get { return property; } }

            /// <summary>Mono's PropertyGrid files an item under the item named as its category, or drops an item
            /// named as its own: a trailing space keeps category names apart from item names.</summary>
            static string CategoryOf(CustomProperty p)
            {
                return p.Category + " ";
            }

            public override Type ComponentType { get { return typeof(CustomPropertyCollection); } }
            public override bool IsReadOnly { get { return property.IsReadOnly; } }
            public override Type PropertyType { get { return property.Value == null ? typeof(string) : property.Value.GetType(); } }
            public override bool CanResetValue(object component) { return false; }
            public override object GetValue(object component) { return property.Value; }
            public override void ResetValue(object component) { }
            public override void SetValue(object component, object value) { property.Value = value; OnValueChanged(component, EventArgs.Empty); }
            public override bool ShouldSerializeValue(object component) { return false; }

            public override object GetEditor(Type editorBaseType)
            {
                if (property.OnClick != null && editorBaseType == typeof(UITypeEditor))
                    return new UICustomEventEditor();
                return base.GetEditor(editorBaseType);
            }
        }
    }

    /// <summary>The "..." editor: calls the item's OnClick with its descriptor and stores the result.</summary>
    public class UICustomEventEditor : UITypeEditor
    {
        public delegate object OnClick(object sender, EventArgs e);

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            CustomProperty.CustomPropertyDescriptor descriptor = context == null ? null : context.PropertyDescriptor as CustomProperty.CustomPropertyDescriptor;
            if (descriptor == null)
                return value;
            CustomProperty property = (CustomProperty)descriptor.CustomProperty;
            object result = property.OnClick(descriptor, null);
            // The handler may already have stored the result; the grid stores it (again) and only
            // raises PropertyValueChanged if it finds the old value there.
            property.Value = value;
            return result;
        }
    }
}
