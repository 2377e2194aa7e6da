/*
 * Supplies the stud creator for wall framing by always returning a StudsCreatorCustom built from
 * the given manager and frame boxes.
 */
using Autodesk.Revit.DB;


namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Studs; 

public static class StudCreatorFactory {
    /// <summary>
    /// Both arguments go unchecked to the constructor, and each call builds a new instance.
    /// </summary>
    public static IStudsCreator Create(WallFramingManager frameManager, FrameBoxes frameBoxes) {
            return  new  StudsCreatorCustom (frameManager,frameBoxes);

        }
    }
