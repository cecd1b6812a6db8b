/*
 * Checks that CustomPropertyCollection<T> exposes an object's properties to a property grid
 * through TypeDescriptor. Each descriptor is named by its CustomDispalyProperty text and carries
 * Category, Description and ReadOnly; Browsable(false) members are hidden, and values are written
 * and reset on the wrapped object. The Camera class here is a fixture for this test only.
 */
using System;
using System.ComponentModel;
using CYLETOR.Ants.App.Model.CustomProperty;
using Xunit;

namespace CYLETOR.Ants.App.Tests.Model
{
    public class Camera
    {
        /// <summary>
        /// A display name plus a DefaultValue, so the descriptor can both rename and reset this
        /// property.
        /// </summary>
        [CustomDispalyProperty("Camera name")]
        [Category("General")]
        [Description("Shown on the wall")]
        [DefaultValue("unnamed")]
        public string Name { get; set; }

        [ReadOnly(true)]
        public int Number { get; set; }

        /// <summary>
        /// Hidden from the grid, which leaves two descriptors out of three properties.
        /// </summary>
        [Browsable(false)]
        public string Secret { get; set; }
    }

    public class CustomPropertyTests
    {
        [Fact]
        public void PropertyGridSeesDisplayNamesAndWritesThrough()
        {
            var camera = new Camera { Name = "Gate", Number = 7, Secret = "x" };
            var collection = CustomPropertyCollection<Camera>.CreateProperties(camera);

            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(collection, new Attribute[0]);
            Assert.Equal(2, properties.Count);
            Assert.Null(properties.Find("Secret", false));

            // The descriptor is found by its display name, not its property name; Number has no
            // display attribute and keeps its own name.
            PropertyDescriptor name = properties.Find("Camera name", false);
            Assert.Equal("Camera name", name.DisplayName);
            Assert.Equal("General", name.Category);
            Assert.Equal("Shown on the wall", name.Description);
            Assert.Equal(typeof(string), name.PropertyType);
            Assert.False(name.IsReadOnly);
            Assert.Equal("Gate", name.GetValue(collection));

            name.SetValue(collection, "North gate");
            Assert.Equal("North gate", camera.Name);
            Assert.True(name.CanResetValue(collection));
            // Resetting writes the DefaultValue "unnamed" back into the camera itself.
            name.ResetValue(collection);
            Assert.Equal("unnamed", camera.Name);

            PropertyDescriptor number = properties.Find("Number", false);
            Assert.True(number.IsReadOnly);
            Assert.Equal(typeof(int), number.PropertyType);
            Assert.Equal(7, number.GetValue(collection));
            // Number has no DefaultValue, so it can't be reset.
            Assert.False(number.CanResetValue(collection));
        }
    }
}
