/*
 * Holds one shared instance of each analyzer message data type, plus a map from each instance's Id
 * to that same instance. Callers either use a static field directly or resolve a diagnostic id
 * string through GetById, and both ways yield the same object. The analyzer and the fix provider
 * use these fields to get their descriptor and diagnostic id.
 */
using Sellerix.ByteParser.Analyzer.MessageDatas;
using System.Collections.Generic;

namespace Sellerix.ByteParser.Analyzer
{
    static class AnalyzerMessageDataCollection
    {
        /// <summary>
        /// Returns null for an id that is not registered. A null id is not caught here: the
        /// dictionary lookup throws on a null key.
        /// </summary>
        public static AnalyzerMessageData GetById(string id)
        {
            if (!AllMessageDatas.TryGetValue(id, out AnalyzerMessageData res))
            {
                return null;
            }
            return res;
        }

        public static readonly NoOrderMessageData NoOrderMessageData = new NoOrderMessageData();
        public static readonly NoDataMemberMessageData NoDataMemberMessageData = new NoDataMemberMessageData();
        public static readonly NoSetterMessageData NoSetterMessageData = new NoSetterMessageData();
        public static readonly DuplicatedOrderMessageData DuplicatedOrderMessageData = new DuplicatedOrderMessageData();
        public static readonly NoGetterMessageData NoGetterMessageData = new NoGetterMessageData();
        public static readonly NotRequiredStructMemberMessageData NotRequiredStructMemberMessageData = new NotRequiredStructMemberMessageData();
        public static readonly MultipleDesignIssuesMessageData MultipleDesignIssuesMessageData = new MultipleDesignIssuesMessageData();
        public static readonly OutOfOrderMessageData OutOfOrderMessageData = new OutOfOrderMessageData();
        public static readonly OrderUsedInParentMessageData OrderUsedInParentMessageData = new OrderUsedInParentMessageData();
        public static readonly FieldWillNotBeSerialized FieldWillNotBeSerialized = new FieldWillNotBeSerialized();
        /// <summary>
        /// Static fields initialize in textual order, so this map must stay below the instances it
        /// reads; placed above them, each .Id access would hit a null field. The initializer uses
        /// the indexer, so two instances sharing an Id would not throw: the later entry would
        /// silently replace the earlier one.
        /// </summary>
        static readonly Dictionary<string, AnalyzerMessageData> AllMessageDatas = new Dictionary<string, AnalyzerMessageData>()
        {
            [NoOrderMessageData.Id] = NoOrderMessageData ,
            [NoDataMemberMessageData.Id] = NoDataMemberMessageData ,
            [NoSetterMessageData.Id] = NoSetterMessageData ,
            [DuplicatedOrderMessageData.Id] = DuplicatedOrderMessageData ,
            [NoGetterMessageData.Id] = NoGetterMessageData ,
            [NotRequiredStructMemberMessageData.Id] = NotRequiredStructMemberMessageData ,
            [MultipleDesignIssuesMessageData.Id] = MultipleDesignIssuesMessageData ,
            [OutOfOrderMessageData.Id] = OutOfOrderMessageData,
            [OrderUsedInParentMessageData.Id] = OrderUsedInParentMessageData,
            [FieldWillNotBeSerialized.Id] = FieldWillNotBeSerialized
        };
    }
}
