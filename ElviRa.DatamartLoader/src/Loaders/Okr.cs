/*
 * Specifies one Okr dimension that holds both objectives and key results. Okr and BaseAsset are
 * required tables and OkrObjective and KeyResult are optional ones; objective columns read the
 * first and key result columns the second. Two self-reference fields store the key of the
 * objective a row cascaded from and the key of a key result's objective. The matching name and
 * display id columns are added empty, and two post commands are queued to fill them. Close data,
 * asset state and custom fields for OkrObjective complete the row.
 */
using System.Collections.Generic;
using System.Data;
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders {
    public static partial class Dim {
        public class Okr : DimensionSpecification {
            public Okr(
                ICustomConfiguration customConfig,
                IEnumerable<DimensionSpecification> customListsDimensions,
                OkrSession okrSession,
                Member member)
                : base("Okr") {
                SourceTables = new[] { "Okr", "BaseAsset" };
                OptionalTables = new[] { "OkrObjective", "KeyResult" };

                AddStringField("Name", "BaseAsset.Name");
                AddDisplayIdField("DisplayId", "Okr");
                // Type is a raw VarChar(100) copy of Okr.AssetType with a null description.
                AddNativeField("Type", "Okr.AssetType", SqlDbType.VarChar, 100, null);

                // The session and owner columns all read OkrObjective, and both keys are hidden in
                // ad hoc use while their names stay visible.
                AddRelatedKey("ObjectiveSessionKey", "OkrObjective.OkrSessionID", okrSession).HideInAdHoc();
                AddRelatedField("ObjectiveSessionName", "OkrObjective.OkrSessionID", okrSession["Name"]);

                AddRelatedKey("ObjectiveOwnerMemberKey", "OkrObjective.OwnerID", member).HideInAdHoc();
                AddRelatedField("ObjectiveOwnerName", "OkrObjective.OwnerID", member["Name"]);
                AddRelatedField("ObjectiveOwnerShortName", "OkrObjective.OwnerID", member["ShortName"]);
                AddRelatedField("ObjectiveOwnerUsername", "OkrObjective.OwnerID", member["Username"]);

                // This key points back into this same dimension through
                // OkrObjective.CascadedFromID, with HideAdHocColumn set to 1. The two empty
                // columns after it are filled by FillOkrObjectiveCascadedFromNameAndDisplayId.
                AddField(new SelfReferenceFieldSpecification(this, "ObjectiveCascadedFromKey", "OkrObjective.CascadedFromID") {
                    HideAdHocColumn = 1
                });
                AddEmptyField("ObjectiveCascadedFromDisplayId", SqlDbType.VarChar, 30, "Objective CascadedFrom Display Id");
                AddEmptyField("ObjectiveCascadedFromName", SqlDbType.NVarChar, 4000, "Objective CascadedFrom Name");

                // The unit and commitment list dimensions are created here, and only their Name
                // fields are read.
                var keyResultUnit = new Dim.KeyResultUnit();
                var keyResultCommitment = new Dim.KeyResultCommitment();

                // This key is the second self-reference, resolving KeyResult.OkrObjectiveID within
                // this dimension. The empty display id and name after it are filled by
                // FillOkrKeyResultObjectiveNameAndDisplayId.
                AddField(new SelfReferenceFieldSpecification(this, "KeyResultObjectiveKey", "KeyResult.OkrObjectiveID") {
                    HideAdHocColumn = 1
                });
                AddEmptyField("KeyResultObjectiveDisplayId", SqlDbType.VarChar, 30, "KeyResult Objective Display Id");
                AddEmptyField("KeyResultObjectiveName", SqlDbType.NVarChar, 4000, "KeyResult Objective Name");
                // The four key result values are copied as Real, while KeyResultType is copied as
                // VarChar(100) text.
                AddNativeField("KeyResultInitialValue", "KeyResult.InitialValue", SqlDbType.Real, 0, "InitialValue");
                AddNativeField("KeyResultCurrentValue", "KeyResult.CurrentValue", SqlDbType.Real, 0, "CurrentValue");
                AddNativeField("KeyResultCriticalValue", "KeyResult.CriticalValue", SqlDbType.Real, 0, "CriticalValue");
                AddNativeField("KeyResultTargetValue", "KeyResult.TargetValue", SqlDbType.Real, 0, "TargetValue");
                AddNativeField("KeyResultType", "KeyResult.Type", SqlDbType.VarChar, 100, "Type");
                AddRelatedField("KeyResultUnitName", "KeyResult.UnitID", keyResultUnit["Name"]);
                AddRelatedField("KeyResultCommitmentName", "KeyResult.CommitmentID", keyResultCommitment["Name"]);

                AddField(new ClosedDateUTCFieldSpecification(this));
                AddField(new ClosedDateKeyFieldSpecification(this));
                AddField(new ClosedByIDFieldSpecification(this));
                AddRelatedField("ClosedByName", "ClosedAudit.ChangedByID", member["Name"]);

                AddAssetState();

                // Custom fields are gathered for OkrObjective only.
                AddCustomFields(customConfig, customListsDimensions, new[] { "OkrObjective"});
                // The post commands are queued in the same order as the two self-reference fields
                // they serve.
                PostCommands.Add(Commands.FillOkrObjectiveCascadedFromNameAndDisplayId);
                PostCommands.Add(Commands.FillOkrKeyResultObjectiveNameAndDisplayId);
            }
        }
    }
}
