/*
 * Gives opening configurations top and bottom cripple block objects when they lack them, filling
 * each block from the configuration's flat top and bottom cripple fields. The frame-level Migrate
 * passes each frame opening to the opening-level Migrate. That overload handles the opening's own
 * settings, then recurses into the openings of its join. The configuration-level Migrate builds
 * the blocks. Every Migrate overload returns at once when EnableMigrate is false and ignores any
 * exception it catches. MigrateNoFrame instead replaces both blocks with default-constructed ones.
 */
using System.Linq;
using BrinoNo.CollectionExtensions;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations.TopBottomCrippleConfigs;
using BrinoNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.Opening
{
    public class MigrateTopBottomCripplesToCustomJoins
    {
        #region properties
            /// <summary>
            /// A mutable static flag shared by all callers; setting it false turns every Migrate
            /// overload into a no-op, though MigrateNoFrame does not check it.
            /// </summary>
            public static bool EnableMigrate = true;
        #endregion

        #region int api
            public static void Migrate( TotalFrame frame)
            {
                if (!EnableMigrate) return;
                
                // The try wraps the whole loop, so an exception escaping one opening skips the
                // openings after it.
                try
                {
                    foreach(var opening in frame.FrameOpenings)
                    {
                        // GetStudBlock is called again for each opening, and its result is passed
                        // down unchanged to every nested call.
                        Migrate(opening, frame.GetStudBlock());
                    }
                }
                catch
                {
                    
                    //ignore
                }
            }
            public static void Migrate(FrameOpening fOpening, CustomConnectionBase studBlock)
            {
                if (!EnableMigrate) return;

                try
                {


                    // The opening's own settings are migrated before any joined openings; an
                    // exception there is caught inside that overload, so the join loop still runs.
                    Migrate(fOpening.OpeningSettings, studBlock);


                    
                
                    if(fOpening.IsJoinedOpening())
                    {
                        // Each joined opening goes through this same overload with the same stud
                        // block, so joins nested inside joins are handled as well.
                        foreach(var opening in fOpening.JoinedOpening.OpeningsInJoin)
                        {
                            Migrate(opening,studBlock);
                        }
                    }
                }

                catch 
                {
                    
                    //ignore
                }
            }
            public static void Migrate(Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.DefaultOpeningFrameInfoBase  openingConfig, CustomConnectionBase studBlock)
            {
                if (!EnableMigrate) return;

                
                try
                {
                    // Only a missing block is built, so an existing TopCrippleBlock is never
                    // overwritten and running the migration again changes nothing.
                    if(openingConfig.TopCrippleBlock == null)
                    {
                        var topBlock = new TopCrippleBlock()
                        {
                            Settings = new Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations.TopCrippleSettings()
                            {
                                DiagonalOffset = openingConfig.TopCrippleDiagonalOffset,
                                PanelType = openingConfig.TopCriplePanelType,
                                DiagonalPlacing = openingConfig.DiagonalPlacingTopCripple,
                                DistributeBySpacing = openingConfig.TopCrippleDistributeBySpacing,
                                Rotate180 = openingConfig.Rotate180TopCripple,
                                SpacingType = openingConfig.CripleSpacingType,
                                StudCount = openingConfig.TopCrippleStudCount,
                                Spacing = openingConfig.TopCrippleStudSpacing,
                                UseTrimmerFamilyForTopCripples = openingConfig.UseTrimmerFamilyForTopCripples
                            }
                        };

                        // The connection is cloned from the stud block when one is given,
                        // otherwise from the configuration's left custom king type; if
                        // CustomKingType is null, the exception reaches the outer catch and
                        // neither block is set.
                        if(studBlock != null)
                        {
                            topBlock.CustomConnection = ObjectCopier.CloneXML(studBlock);
                        }
                        else
                        {
                            topBlock.CustomConnection = ObjectCopier.CloneXML(openingConfig.CustomKingType.CustomKingTypeLeft);
                        }

                        if (topBlock.Settings.UseTrimmerFamilyForTopCripples)
                        {
                            var b = topBlock.CustomConnection;

                            // The null-conditional chain yields null when any link is missing or
                            // Items is empty, and that null is passed on to
                            // SetTrimmerTypesForStudBlock.
                            var s = openingConfig?.CustomTopTrimmerType?.Left?.Definition?.Items?.FirstOrDefault()?.TypeDefinition;
                            SetTrimmerTypesForStudBlock(b, s);
                        }
                        // The block is assigned only after every step above succeeds, so a failure
                        // leaves TopCrippleBlock null and a later run will try again.
                        openingConfig.TopCrippleBlock = topBlock;
                    }
                    

                    // Built under the same only-when-null rule as the top block; if the top
                    // block's steps threw, this code is not reached in the same run.
                    if (openingConfig.BottomCrippleBlock == null)
                    {
                        var bottomBlock = new BottomCrippleBlock()
                        {
                            CustomConnection = ObjectCopier.CloneXML(studBlock),
                            Settings = new BottomCrippleSettings()
                            {
                                DistributeBySpacing = openingConfig.BottomCrippleDistributeBySpacing,
                                Rotate180First = openingConfig.Rotate180BottomCripple,
                                StudCount = openingConfig.BottomCrippleStudCount,
                                Spacing = openingConfig.BottomCrippleStudSpacing,
                                SpacingType = openingConfig.CripleSpacingType,
                                UseTrimmerFamilyForTopCripples = openingConfig.UseTrimmerFamilyForBottomCripples
                            }
                        };


                        
                        // Whatever the initializer put in CustomConnection is replaced here, using
                        // the same stud-block-or-left-king-type choice as the top block.
                        if(studBlock != null)
                        {
                            bottomBlock.CustomConnection = ObjectCopier.CloneXML(studBlock);
                        }
                        else
                        {
                            bottomBlock.CustomConnection = ObjectCopier.CloneXML(openingConfig.CustomKingType.CustomKingTypeLeft);
                        }

                        if (bottomBlock.Settings.UseTrimmerFamilyForTopCripples)
                        {
                            var b = bottomBlock.CustomConnection;

                            // The trimmer type is read from CustomTopTrimmerType.Left, the same
                            // source the top block uses.
                            var bc = openingConfig?.CustomTopTrimmerType?.Left?.Definition?.Items?.FirstOrDefault()?.TypeDefinition;


                            SetTrimmerTypesForStudBlock(b, bc);
                        }
                        openingConfig.BottomCrippleBlock = bottomBlock;
                    }

                    

                   
                }

                catch 
                {
                    
                }
                
            }

            /// <summary>
            /// Sets the TypeDefinition of every item in the block's definition to a new
            /// SerializedTypeByDepth built from the given type, so no two items share one instance;
            /// any exception is ignored.
            /// </summary>
            private static void SetTrimmerTypesForStudBlock(CustomConnectionBase block,BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes.SerializedTypeByDepth topBottomTrimmerType)
            {

                try
                {
                    block.Definition.Items.ForEachExt(x=> x.TypeDefinition = new Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes.SerializedTypeByDepth(topBottomTrimmerType));
                    
                   
                }
                catch { }
            }

            /// <summary>
            /// Replaces both blocks whether or not they already exist. Each gets default settings
            /// and an empty CustomConnectionBase, without reading any of the configuration's
            /// cripple fields.
            /// </summary>
            public static void MigrateNoFrame(BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.DefaultOpeningFrameInfo openingConfig)
            {
               try{
                    openingConfig.TopCrippleBlock = new TopCrippleBlock()
                    {
                        Settings = new TopCrippleSettings(),
                        CustomConnection = new CustomConnectionBase()
                    };
                    openingConfig.BottomCrippleBlock = new BottomCrippleBlock()
                    {
                        Settings = new BottomCrippleSettings(),
                        CustomConnection = new CustomConnectionBase()
                    };


               }
               catch { }
            }
        #endregion
    }
}
