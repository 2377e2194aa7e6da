/*
 * Converts frame ends and T joins that still use older, non-custom join types into custom joins.
 * Migrate(TotalFrame) handles the left end, the right end, then each T join in wall mode, then the
 * frame's default wall frame settings. Each conversion builds a custom connection from the old
 * type and config, then switches the type to _CustomJoin. Items already marked custom are skipped,
 * so a repeated run does not convert them again. Every step has its own catch, so a failure in one
 * item leaves the others to run.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using BrinoNo.Revit.FramingExtensions4D.FramingJoins;
using BrinoNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using System;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.FrameJoins {
    public class MigrateFrameEndsAndTToCustomJoins {
        public static bool EnableMigrate = true;

        public MigrateFrameEndsAndTToCustomJoins() {
        }

        /// <summary>
        /// The order is left end, right end, T joins, then defaults, each guarded so one failure
        /// does not stop the rest.
        /// </summary>
        public void Migrate(DataClasses.TotalFrame frame) {

            try {
                MigrateEnd(frame.GetLeftEndFrameSegment());
                MigrateEnd(frame.GetRightEndFrameSegment());

                // T joins are migrated only when the global state reports wall mode.
                if(GLOBAL_STATE.IsWall()) {
                    if(frame?.TJoinsManger != null) {
                        foreach(TJoinInfo tJoinInfo in frame.TJoinsManger.TJoins) {
                            MigrateT(tJoinInfo);
                        }
                    }
                }


                Migrate(frame.DefaultFrameInfo?.DefaultWallFrame);
            }
            catch { }
        }



        private void MigrateT(TJoinInfo tJoin) {
            try {
                if(!TJoinTypeUtils.IsCustomJoin(tJoin.JoinType)) {
                    MigrateTJoinsToCustom migrator = new MigrateTJoinsToCustom();
                    // The custom connection is assigned before the type changes, so if the
                    // converter throws the join keeps its old type.
                    tJoin.ConnectionConfig.CustomConnection = migrator.GetCustomFromObsoleteManual(tJoin.JoinType, tJoin.ConnectionConfig);
                    tJoin.JoinType = TJoinType._CustomJoin;
                }
            }
            catch { }
        }

        private void MigrateEnd(EndFrameSegment end) {
            try {
                if(!FrameEndTypeUtils.IsCustomJoin(end.EndType)) {
                    MigrateFrameEndsToCustom migrator = new MigrateFrameEndsToCustom();
                    end.ConnectionConfig.CustomConnection = migrator.GetCustomFromObsoleteManual(end.EndType, end.ConnectionConfig);
                    // Both the segment's end type and its config's join type are set, so they stay
                    // in agreement.
                    end.EndType = end.ConnectionConfig.ConnectionJoinType = FrameEndType._CustomJoin;
                }
            }
            catch { }
            
        }

        public void Migrate(FrameConfigurationInfo config) {
            Migrate(config?.DefaultWallFrame);
        }

        public void Migrate(DefaultWallFrameInfo configDefaultWallFrame) {

            try {
                // Walks every wall join type but skips T types, which the second block handles
                // through the single T config.
                foreach(WallJoinType wjt in Enum.GetValues(typeof(WallJoinType))) {
                    if(!WallJoinTypeUtils.IsTJoin(wjt)) {


                        RotatableConnectionBase config = EndFrameSegment.PickConnectionConfigFromDefaultConfiguration(configDefaultWallFrame, wjt);
                        // Join types without a default connection config are left untouched.
                        if(config!= null) {
                            FrameEndType endType = configDefaultWallFrame.GetFrameEndType(wjt);
                            if(!FrameEndTypeUtils.IsCustomJoin(endType)) {
                                MigrateFrameEndsToCustom migrator = new MigrateFrameEndsToCustom();
                                config.CustomConnection = migrator.GetCustomFromObsoleteManual(endType, config);
                                config.ConnectionJoinType = FrameEndType._CustomJoin;
                                // The config and the default's per-join-type end type are both
                                // switched to custom.
                                configDefaultWallFrame.SetFrameEndType(wjt, FrameEndType._CustomJoin);
                            }
                        }

                    }
                }
            }
            catch { }

            // A separate guard lets the T default migrate even when the end-type loop failed.
            try {
                if(!TJoinTypeUtils.IsCustomJoin(configDefaultWallFrame.TJoinType)) {
                    MigrateTJoinsToCustom migrator = new MigrateTJoinsToCustom();
                    configDefaultWallFrame.TConnectionConfig.CustomConnection = migrator.GetCustomFromObsoleteManual(configDefaultWallFrame.TJoinType, configDefaultWallFrame.TConnectionConfig);
                    configDefaultWallFrame.TJoinType = TJoinType._CustomJoin;
                }
            }
            catch { }
        }
    }
}
