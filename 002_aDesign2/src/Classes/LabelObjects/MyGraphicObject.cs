/*
 * Stand-in: the designer's label objects (the designer is not rebuilt). They hold what Document.LoadDocument
 * reads; they do not draw. The full type names are kept: 013's printer drivers compare them as strings.
 */
using System.Collections.Generic;
using System.Drawing;
using aDesign2.Classes.DataSourceObjects;

namespace aDesign2.Classes.LabelObjects {
    public class MyGraphicObject {
        public string Name { get; set; } = "";
        public string ObjectGuid { get; set; } = "";
        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public float X_Manual { get; set; }
        public float Y_Manual { get; set; }
        public int Angle { get; set; }
        public float PenWidth { get; set; } = 1f;
        public Pen PaintPen { get; set; }
        public bool HasBorder { get; set; }
        public Color BorderColor { get; set; } = Color.Black;
        public bool IsFilled { get; set; }
        public Color FillColor { get; set; } = Color.Black;
        public bool IsLocked { get; set; }
        public bool IsGhost { get; set; }
        public bool IsInverted { get; set; }
        public bool IsGraphic { get; set; }
        public bool IsInitializing { get; set; } = true;
        public int PrintHead { get; set; }
        public bool HasVariableData { get; set; }
        public string DataSourceName { get; set; } = "";
        /// <summary>The data source whose value the object shows.</summary>
        public DataSourceObject DataSource { get; private set; }

        public void SetRectangle(float x, float y, float width, float height) {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        /// <summary>A rectangle drawn from right to left or bottom to top gets its corner at the top left.</summary>
        public void Normalize() {
            if (Width < 0) {
                X += Width;
                Width = -Width;
            }
            if (Height < 0) {
                Y += Height;
                Height = -Height;
            }
        }

        public void SetDsRefObj(ref DataSourceObject dataSource) {
            DataSource = dataSource;
        }

        public void DeleteDataSource() {
            DataSource = null;
            HasVariableData = false;
            DataSourceName = "";
        }
    }

    /// <summary>The document's label objects.</summary>
    public class MyGraphicObjectList : List<MyGraphicObject> {
        public void AddNewObject(MyGraphicObject obj) {
            Add(obj);
        }

        public void Delete(MyGraphicObject obj) {
            Remove(obj);
        }
    }
}
