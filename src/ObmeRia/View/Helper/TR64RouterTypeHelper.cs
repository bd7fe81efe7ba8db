/*
 * Two static lookups are chained: GetTR64RouterType4RInfoRouterType reduces a detection result
 * from the info layer to a TR-64 model, and GetImagesEnum4TR64RouterType turns that model into an
 * icon. Neither keeps any state, so each can be called alone and in any order. Both fall back to
 * None for a value they do not list, and a None model passes through the second method as
 * ImagesEnum.None. A new detected router needs a case in the first switch, and a new model needs a
 * case in the second, or it quietly ends up without a model or icon.
 */
using Fendavel.MInfraIS2.Info;

namespace ObmeRia.View.Helper
{
    /// <summary>
    /// Maps router types detected by the info layer to TR-64 router models, and those models to the
    /// icon shown for them.
    /// </summary>
    public class TR64RouterTypeHelper
    {
        /// <summary>
        /// Several detection variants of one model (IPoE, IPv6, LAN port, year suffixes) collapse
        /// onto a single TR-64 model.
        /// </summary>
        public static TR64RouterType GetTR64RouterType4RInfoRouterType(InfoRouterType routerType)
        {
            // Any value not listed below, and any case that only breaks, returns None.
            TR64RouterType tr64RouterType = TR64RouterType.None;
            // Every case only assigns and breaks, and several labels share one body, so case order
            // has no effect. C# does not require an enum switch to cover every member, so a new
            // InfoRouterType member that nobody adds here compiles and yields None.
            switch (routerType)
            {
                // Unknown falls back to the generic Router model, so an undetected router still
                // gets a model and an icon.
                case InfoRouterType.UNKNOWN:
                // These stacked labels share the assignment below, so the three fixed-value
                // detections and UNKNOWN all become the generic Router model.
                case InfoRouterType.Router_10_10_0_0_255_255:
                case InfoRouterType.Router_10_168_20_1_255_255:
                case InfoRouterType.Router_10_172_0_1_255_255:
                    tr64RouterType = TR64RouterType.Router;
                    break;
                // The 10_252_1_1 family splits by suffix: 255_255 and isLan4 give Router_700v,
                // while isLan1 and isLan12 give Router_701v.
                case InfoRouterType.Router_10_252_1_1_255_255:
                    tr64RouterType = TR64RouterType.Router_700v;
                    break;
                case InfoRouterType.Router_10_252_1_1_isLan1:
                    tr64RouterType = TR64RouterType.Router_701v;
                    break;
                // For 192_168_178_1, the 255_255, isLan1, isLan4 and isLan12 suffixes all give
                // Router_900v. The 318v suffix further down gives None instead.
                case InfoRouterType.Router_192_168_178_1_255_255:
                    tr64RouterType = TR64RouterType.Router_900v;
                    break;
                case InfoRouterType.Router_192_168_178_1_isLan1:
                    tr64RouterType = TR64RouterType.Router_900v;
                    break;
                // Wildcard address ranges without a model suffix map to the generic Router, like
                // the fixed addresses above.
                case InfoRouterType.Router_10_x_x_x_isLan4:
                // The 10_168 and 10_172 names also appear with 720v and 920v suffixes that map to
                // specific models. Only these isLan4 forms fall back to the generic Router.
                case InfoRouterType.Router_10_168_x_x_isLan4:
                case InfoRouterType.Router_10_172_x_x_isLan4:
                    tr64RouterType = TR64RouterType.Router;
                    break;
                case InfoRouterType.Router_10_252_1_1_isLan4:
                    tr64RouterType = TR64RouterType.Router_700v;
                    break;
                case InfoRouterType.Router_10_252_1_1_isLan12:
                    tr64RouterType = TR64RouterType.Router_701v;
                    break;
                case InfoRouterType.Router_192_168_178_1_isLan4:
                    tr64RouterType = TR64RouterType.Router_900v;
                    break;
                case InfoRouterType.Router_192_168_178_1_isLan12:
                    tr64RouterType = TR64RouterType.Router_900v;
                    break;
                // Detections named 500v map to Router_502v, because this switch has no 500v model.
                // All three 500v variants (plain, IPoE, IPv6) end up there.
                case InfoRouterType.Router_10_x_x_x_500v:
                    tr64RouterType = TR64RouterType.Router_502v;
                    break;
                case InfoRouterType.Router_10_x_x_x_500v_IPoE:
                    tr64RouterType = TR64RouterType.Router_502v;
                    break;
                case InfoRouterType.Router_10_x_x_x_500v_IPv6:
                    tr64RouterType = TR64RouterType.Router_502v;
                    break;
                case InfoRouterType.Router_10_168_x_x_720v:
                    tr64RouterType = TR64RouterType.Router_720v;
                    break;
                case InfoRouterType.Router_10_172_x_x_920v:
                    tr64RouterType = TR64RouterType.Router_920v;
                    break;
                case InfoRouterType.Router_192_168_x_x_721v:
                    tr64RouterType = TR64RouterType.Router_721v;
                    break;
                // Both 303v and 503v have an IPoE variant that maps to the same model as the plain
                // name. 503v gets a third variant, RauTakeI, further down.
                case InfoRouterType.Router_10_x_x_x_303v:
                    tr64RouterType = TR64RouterType.Router_303v;
                    break;
                case InfoRouterType.Router_10_x_x_x_303v_IPoE:
                    tr64RouterType = TR64RouterType.Router_303v;
                    break;
                case InfoRouterType.Router_10_x_x_x_503v:
                    tr64RouterType = TR64RouterType.Router_503v;
                    break;
                case InfoRouterType.Router_10_x_x_x_503v_IPoE:
                    tr64RouterType = TR64RouterType.Router_503v;
                    break;
                case InfoRouterType.Router_10_x_x_x_722v:
                    tr64RouterType = TR64RouterType.Router_722v;
                    break;
                // The 10_97_40_1 detections carry no model number in their names. Still, all three
                // suffixes map to Router_502v rather than to the generic Router.
                case InfoRouterType.Router_10_97_40_1_255_255:
                    tr64RouterType = TR64RouterType.Router_502v;
                    break;
                case InfoRouterType.Router_10_97_40_1_isLan1:
                    tr64RouterType = TR64RouterType.Router_502v;
                    break;
                case InfoRouterType.Router_10_97_40_1_isLan4:
                    tr64RouterType = TR64RouterType.Router_502v;
                    break;
                case InfoRouterType.Router_10_168_x_x_720v_IPoE:
                    tr64RouterType = TR64RouterType.Router_720v;
                    break;
                case InfoRouterType.Router_10_x_x_x_503v_RauTakeI:
                    tr64RouterType = TR64RouterType.Router_503v;
                    break;
                // The year suffix and the year-plus-IPv6 suffix on 722v collapse to the same
                // Router_722v as the plain 722v case above, so three detections reach one model.
                case InfoRouterType.Router_10_x_x_x_722v_2020:
                    tr64RouterType = TR64RouterType.Router_722v;
                    break;
                case InfoRouterType.Router_10_x_x_x_722v_2020_IPv6:
                    tr64RouterType = TR64RouterType.Router_722v;
                    break;
                case InfoRouterType.Router_10_x_x_x_504v:
                    tr64RouterType = TR64RouterType.Router_504v;
                    break;
                case InfoRouterType.Router_10_x_x_x_504v_IPv6:
                    tr64RouterType = TR64RouterType.Router_504v;
                    break;
                case InfoRouterType.Router_10_x_x_x_723v:
                    tr64RouterType = TR64RouterType.Router_723v;
                    break;
                case InfoRouterType.Router_10_x_x_x_723v_IPv6:
                    tr64RouterType = TR64RouterType.Router_723v;
                    break;
                // All China variants share Router_724v, whichever 10.253.x.1 address was detected.
                case InfoRouterType.Router_10_253_1_1_China:
                    tr64RouterType = TR64RouterType.Router_724v;
                    break;
                case InfoRouterType.Router_10_253_6_1_China:
                    tr64RouterType = TR64RouterType.Router_724v;
                    break;
                case InfoRouterType.Router_10_253_11_1_China:
                    tr64RouterType = TR64RouterType.Router_724v;
                    break;
                case InfoRouterType.Router_10_x_x_x_921v:
                    tr64RouterType = TR64RouterType.Router_921v;
                    break;
                // 318v only breaks, so it returns None and GetImagesEnum4TR64RouterType then
                // yields ImagesEnum.None.
                case InfoRouterType.Router_192_168_178_1_318v:
                    break;
            }
            // Cases break instead of returning, so this single return carries every result. For
            // example, Router_10_x_x_x_504v_IPv6 sets Router_504v above, and that value is
            // returned here.
            return tr64RouterType;
        }

        /// <summary>
        /// Every listed model currently uses the same outline icon. Models get separate cases so
        /// each one's icon can be changed alone.
        /// </summary>
        public static ImagesEnum GetImagesEnum4TR64RouterType(TR64RouterType tr64RouterType)
        {
            // TR64RouterType.None and any model not listed give ImagesEnum.None, so callers must
            // handle a missing icon.
            var img = ImagesEnum.None;
            // This switch lists the same fifteen models the first method can produce, in a
            // different order. So every InfoRouterType that maps to a model other than None gets
            // the outline icon when the two methods are chained.
            switch (tr64RouterType)
            {
                case TR64RouterType.Router:
                    img = ImagesEnum.OM2_d3_router_outline;
                    break;
                case TR64RouterType.Router_303v:
                    img = ImagesEnum.OM2_d3_router_outline;
                    break;
                case TR64RouterType.Router_503v:
                    img = ImagesEnum.OM2_d3_router_outline;
                    break;
                case TR64RouterType.Router_720v:
                    img = ImagesEnum.OM2_d3_router_outline;
                    break;
                case TR64RouterType.Router_900v:
                    img = ImagesEnum.OM2_d3_router_outline;
                    break;
                case TR64RouterType.Router_920v:
                    img = ImagesEnum.OM2_d3_router_outline;
                    break;
                case TR64RouterType.Router_502v:
                    img = ImagesEnum.OM2_d3_router_outline;
                    break;
                case TR64RouterType.Router_700v:
                    img = ImagesEnum.OM2_d3_router_outline;
                    break;
                case TR64RouterType.Router_701v:
                    img = ImagesEnum.OM2_d3_router_outline;
                    break;
                case TR64RouterType.Router_721v:
                    img = ImagesEnum.OM2_d3_router_outline;
                    break;
                case TR64RouterType.Router_722v:
                    img = ImagesEnum.OM2_d3_router_outline;
                    break;
                case TR64RouterType.Router_504v:
                    img = ImagesEnum.OM2_d3_router_outline;
                    break;
                case TR64RouterType.Router_723v:
                    img = ImagesEnum.OM2_d3_router_outline;
                    break;
                case TR64RouterType.Router_724v:
                    img = ImagesEnum.OM2_d3_router_outline;
                    break;
                case TR64RouterType.Router_921v:
                    img = ImagesEnum.OM2_d3_router_outline;
                    break;
            }
            // The result is an ImagesEnum value that identifies the icon, not a loaded image, and
            // it is returned unchanged to the caller.
            return img;
        }
    }
}
