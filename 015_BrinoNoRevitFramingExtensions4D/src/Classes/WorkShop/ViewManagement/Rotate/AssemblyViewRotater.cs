/*
 * Decides whether and how an assembly section view is rotated when it is created or updated, and
 * undoes an earlier rotation when needed. RotateViewSection takes the rotation from the
 * assembly-level and per-view settings. Depending on the special-case and smart-assembly flags and
 * on whether this is an update, it either rotates directly or first calls
 * UnrotateSectionViewToNormalState. That helper rebuilds the unrotated view transform from the
 * assembly transform and compares the crop box with that transform combined with each 90 and 180
 * degree rotation, reversing any that match. All rotation work goes through one ViewSectionRotater
 * held by the instance.
 */
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;

using Autodesk.Revit.DB;


namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate
{
    public class AssemblyViewRotater
    {
        /// <summary>
        /// Used to convert the assembly transform into this view type's frame whenever the
        /// unrotated state is rebuilt.
        /// </summary>
        readonly RevitAssemblyViewType _viewType;
        /// <summary>
        /// Per-view settings whose rotation is used only when the assembly-level rotation is None.
        /// </summary>
        readonly AssemblyViewConfigItem _viewConfig;
        readonly ViewSectionRotater _viewSectionRotater = new ViewSectionRotater();
        public AssemblyViewRotater(RevitAssemblyViewType viewType, AssemblyViewConfigItem viewConfig)
        {
            _viewType = viewType;
            _viewConfig = viewConfig;
        }
        /// <summary>
        /// Does nothing when config is null, when the assembly is makeshift, when the view is not a
        /// ViewSection, or when assemblyData is null.
        /// </summary>
        public void RotateViewSection(View view, AssemblyViewConfig config, AssemblyData assemblyData, bool isUpdate,bool isMakeshifAssembly)
        {
            if (config != null && !isMakeshifAssembly)
            {
                var rotationType = PickRotationType(_viewConfig, config);
                if ((view is ViewSection) && assemblyData != null)
               
               {
                    // Special-case assemblies are always reset to the unrotated state and then
                    // rotated, whatever the rotation type and update flag.
                    if (assemblyData.SpecialCaseSmartAssemblies())
                    {
                        UnrotateSectionViewToNormalState(view, assemblyData);
                        _viewSectionRotater.RotateViewSection(view, rotationType);
                    }
                    else
                    {
                        if (rotationType != ViewSectionRotation.None)
                        {
                            if (GLOBAL_SETTINGS.IsSmartAssemblies)
                            {
                                if (!isUpdate)
                                {
                                    _viewSectionRotater.RotateViewSection(view, rotationType);
                                }
                                else
                                {
                                    // On an update with no assembly transform the view is left as
                                    // it is, because the unrotated state cannot be rebuilt.
                                    if (assemblyData.AssemblyTransform != null)
                                    {
                                        var assemblieTransform = AssemblyViewTypeUtiltes.FromAssemblyTransformToView(_viewType, assemblyData.AssemblyTransform);
                                        // A crop box still in the unrotated frame can be rotated
                                        // directly; any other frame is reset first so that
                                        // rotations do not stack.
                                        if (TransformUtils.IsTwoTransformsEqual(assemblieTransform, view.CropBox.Transform))
                                        {
                                            _viewSectionRotater.RotateViewSection(view, rotationType);
                                        }
                                        else
                                        {
                                            UnrotateSectionViewToNormalState(view, assemblyData);
                                            _viewSectionRotater.RotateViewSection(view, rotationType);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Without smart assemblies the rotation is applied only on first
                                // creation, and updates leave the view untouched.
                                if (!isUpdate)
                                {
                                    _viewSectionRotater.RotateViewSection(view, rotationType);
                                }
                            }
                        }
                        else
                        {
                            // A rotation of None on a smart-assembly update removes any earlier
                            // rotation and applies no new one.
                            if (GLOBAL_SETTINGS.IsSmartAssemblies & isUpdate)
                            {
                                if (assemblyData.AssemblyTransform != null)
                                {
                                    UnrotateSectionViewToNormalState(view, assemblyData);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks run one after another against the current crop box, so a rotation undone by one
        /// check is what the later checks see. For example, a crop box equal to the base transform
        /// combined with the 90 degree transform built with false is turned back by rotating with
        /// true.
        /// </summary>
        void UnrotateSectionViewToNormalState(View view, AssemblyData assemblyData)
        {
            var assemblieTransform = AssemblyViewTypeUtiltes.FromAssemblyTransformToView(_viewType, assemblyData.AssemblyTransform);
            var transform = TransformUtils.TransformTransform(assemblieTransform, _viewSectionRotater.GetRotateSectionView90Transform((ViewSection)view,false));
            if (TransformUtils.IsTwoTransformsEqual(transform, view.CropBox.Transform))
            {
                _viewSectionRotater.RotateSectionViewer90(view as ViewSection, true);
            }
            transform = TransformUtils.TransformTransform(assemblieTransform, _viewSectionRotater.GetRotateSectionView90Transform((ViewSection)view,true));
            if (TransformUtils.IsTwoTransformsEqual(transform, view.CropBox.Transform))
            {
                _viewSectionRotater.RotateSectionViewer90(view as ViewSection, false);
            }

            // now the same test but with 180 roatation
            transform = TransformUtils.TransformTransform(assemblieTransform, _viewSectionRotater.GetRotateSectionView180Transform((ViewSection)view,false));
            if (TransformUtils.IsTwoTransformsEqual(transform, view.CropBox.Transform))
            {
                // For 180 degrees the same flag is passed back, while the 90 degree checks pass
                // the opposite flag.
                _viewSectionRotater.RotateSectionViewer180(view as ViewSection, false);
            }
            transform = TransformUtils.TransformTransform(assemblieTransform, _viewSectionRotater.GetRotateSectionView180Transform((ViewSection)view,true));
            if (TransformUtils.IsTwoTransformsEqual(transform, view.CropBox.Transform))
            {
                _viewSectionRotater.RotateSectionViewer180(view as ViewSection, true);
            }


        }
     
        /// <summary>
        /// An assembly-level rotation other than None overrides the per-view one. For example, an
        /// assembly set to None with a view set to a rotation returns the view's rotation.
        /// </summary>
        public static ViewSectionRotation PickRotationType(AssemblyViewConfigItem viewConfig, AssemblyViewConfig assemblyConfig)
        {
            if (assemblyConfig.ViewSectionRotationType == ViewSectionRotation.None)
            {
                return viewConfig.ViewSectionRotationType;
            }
            else
            {
                return assemblyConfig.ViewSectionRotationType;
            }
        }
        /// <summary>
        /// Delegates to the shared rotater without any of the assembly checks used above.
        /// </summary>
        public void FlipSectionViewer180(ViewSection view)
        {
            _viewSectionRotater.FlipSectionViewer180(view);
        }
        
    }
}
