/*
 * Maps each ImagesEnum value to an image embedded in this assembly and hands it to WPF as a frozen
 * DrawingImage. The markup extension's ProvideValue and direct code calls both end in
 * GetImageFromEnum. That method checks a static dictionary first and, on a miss, picks a manifest
 * resource name from one large switch. LoadDrawingImageFromEmbeddedResource then opens the
 * resource, parses XAML with XamlReader or wraps a png in an ImageDrawing, and freezes the result.
 * Only non-null results are stored, and the whole lookup, load and store sequence runs under a
 * lock on the dictionary, which is the only shared state and requires no particular call order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;


namespace ObmeRia.View.Helper
{
    /// <summary>
    /// Markup extension that turns an ImagesEnum value into a frozen DrawingImage read from a XAML
    /// file embedded in this assembly. XAML writes it as {ImageLoaderExt Image=SomeValue}, and code
    /// can call GetImageFromEnum directly. Both paths share one process-wide cache.
    /// </summary>
    public class ImageLoaderExt : MarkupExtension
    {
        /// <summary>
        /// A public parameterless constructor is needed so the XAML parser can create the extension
        /// before it sets Image.
        /// </summary>
        public ImageLoaderExt()
        {
        }

        /// <summary>
        /// Nullable so a layout can leave Image unset; ProvideValue then yields null and the target
        /// gets no image.
        /// </summary>
        public ImagesEnum? Image { set; get; }

        /// <summary>
        /// Not read or written anywhere in this class.
        /// </summary>
        static public CultureInfo _currentCulture = null;

        /// <summary>
        /// Process-wide cache keyed by enum value, filled lazily, with no eviction. Every access
        /// goes through the lock in GetImageFromEnum because Dictionary is not thread-safe. A
        /// stored image is frozen, so one instance can be shared by every element and thread that
        /// uses it.
        /// </summary>
        static Dictionary<ImagesEnum, DrawingImage> CachedObjects = new Dictionary<ImagesEnum, DrawingImage>();

        /// <summary>
        /// Returns the cached image for imageNo, or loads, freezes and caches it on the first
        /// request. Returns null for a null argument, for None, for a value with no case, and when
        /// the resource is missing or is not a DrawingImage. A null result is not cached, so the
        /// same value is looked up again on every later call.
        /// </summary>
        static public DrawingImage GetImageFromEnum(ImagesEnum? imageNo)
        {
            // The whole lookup, load and insert sequence runs under one lock. Two threads asking
            // for the same value therefore cannot both parse the resource, and the reads and the
            // Add below never interleave with another writer.
            lock (CachedObjects)
            {
                // drawingImage carries the result through every branch. A cache hit sets it, a
                // successful load below reuses it for the fresh image, and it stays null when
                // nothing resolves, which is exactly what the final return hands back.
                DrawingImage drawingImage = null;

                // A null argument returns before the cache is touched, because imageNo.Value would
                // throw on null.
                if (imageNo == null)
                {
                    // Returning from inside the lock block is allowed because the lock statement
                    // releases the monitor on every exit path, including returns and exceptions.
                    // ProvideValue takes this path when a layout never sets Image.
                    return null;
                }

                // The try covers only the dictionary read. The switch and the resource load below
                // are outside it, so a parse or decode error later in the method still reaches the
                // caller.
                try
                {
                    // ContainsKey guards the indexer, so the KeyNotFoundException handler below is
                    // not reached while the lock is held.
                    if (CachedObjects.ContainsKey(imageNo.Value))
                    {
                        // Example: the first GetImageFromEnum(ImagesEnum.Internet_13) misses here,
                        // resolves the Icons resource name, then parses, freezes and adds the
                        // image. A second call finds the key and returns that identical instance,
                        // so the two results are the same object.
                        drawingImage = CachedObjects[imageNo.Value];
                    }
                }
                catch (KeyNotFoundException)
                {

                }

                // A cache hit returns the shared frozen instance, so callers get the same object
                // each time for a given value.
                if (drawingImage != null)
                {
                    // Returning here skips the switch entirely. After the first successful load, a
                    // value costs the lock plus one dictionary lookup. Changing a resource name in
                    // the switch has no effect on an image that this process has already cached.
                    return drawingImage;
                }

                // relPath stays null for None and for any enum value without a case, and the load
                // step is then skipped.
                string relPath = null;
                // Each case maps one enum value to a manifest resource name. The name is the
                // project's default namespace followed by the folder path with dots, then the file
                // name, for example
                // ObmeRia.View.Resources.Images.Icons.13_Internet_32x32_01.xaml. Each name must
                // match an embedded resource exactly, including case, spaces and hyphens. If it
                // does not, GetManifestResourceStream returns null and this value always resolves
                // to null. Several values share one resource name and are cached as separate
                // entries that hold separately parsed images.
                switch (imageNo.Value)
                {

                    // Undefined is a real image, unlike None, which maps to no resource.
                    case ImagesEnum.Undefined:
                        // This name has no folder segment between Images and the file name, unlike
                        // the groups below. The loader does not care, because it matches the whole
                        // dotted string against the manifest and never splits it into folders.
                        relPath = "ObmeRia.View.Resources.Images.UndefinedEn.xaml";
                        // Every case ends in break because C# does not allow control to fall from
                        // one non-empty case into the next. A case without break or return does
                        // not compile, so two values cannot quietly share a path by falling
                        // through.
                        break;


                    // The Kacheln group starts here. The part after Kacheln, such as OL.xaml, is
                    // matched verbatim. Renaming or moving the file in the project changes its
                    // manifest name, and this value then resolves to null instead of failing at
                    // build time, because the compiler does not check these strings.
                    case ImagesEnum.kachel_ol:
                        // Worked path for kachel_ol on a cold cache: relPath becomes this string,
                        // and the .xaml ending sends it to XamlReader. The parsed root must be a
                        // DrawingImage. The frozen result is then stored under kachel_ol and
                        // returned.
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.OL.xaml";
                        break;
                    case ImagesEnum.kachel_or:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.OR.xaml";
                        break;
                    case ImagesEnum.kachel_ur:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.UR.xaml";
                        break;
                    case ImagesEnum.kachel_ul:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.UL.xaml";
                        break;

                    // The _gray values are separate enum members with separate resources, not a
                    // tint applied at load time. The loader draws each file exactly as parsed, so
                    // a gray variant needs its own embedded XAML file.
                    case ImagesEnum.kachel_ol_gray:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.OL_gray.xaml";
                        break;
                    case ImagesEnum.kachel_or_gray:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.OR_gray.xaml";
                        break;
                    case ImagesEnum.kachel_ur_gray:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.UR_gray.xaml";
                        break;
                    case ImagesEnum.kachel_ul_gray:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.UL_gray.xaml";
                        break;


                    // Size tokens such as 64x64 are part of the resource name only. The loader
                    // never reads them. A DrawingImage takes its width and height from the bounds
                    // of its drawing, so the displayed size comes from the XAML content and the
                    // element that hosts it.
                    case ImagesEnum.kachel_eigenerpc:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.eigenerpc40_64x64.xaml";
                        break;
                    case ImagesEnum.kachel_welt:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.welt36_64x64.xaml";
                        break;
                    // The hybrid values differ in the two colour words at the end of the file
                    // name; for example, kachel_hybrid_gray_blue maps to hor64_gray_blue.xaml. The
                    // order of those words must match the file, because a swapped pair names a
                    // different resource.
                    case ImagesEnum.kachel_hybrid:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.hor64_blue_blue.xaml";
                        break;
                    case ImagesEnum.kachel_hybrid_gray:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.hor64_gray_gray.xaml";
                        break;
                    case ImagesEnum.kachel_hybrid_gray_blue:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.hor64_gray_blue.xaml";
                        break;
                    case ImagesEnum.kachel_hybrid_blue_gray:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.hor64_blue_gray.xaml";
                        break;
                    case ImagesEnum.kachel_hybrid_ur:
                        // The _ur hybrid variants use UR_ file names rather than hor64_.
                        // kachel_hybrid_ur_blue_gray, for instance, resolves to
                        // Kacheln.UR_blue_gray.xaml. Nothing derives the file from the enum
                        // member; this string alone decides.
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.UR_blue_blue.xaml";
                        break;
                    case ImagesEnum.kachel_hybrid_ur_gray:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.UR_gray_gray.xaml";
                        break;
                    case ImagesEnum.kachel_hybrid_ur_gray_blue:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.UR_gray_blue.xaml";
                        break;
                    case ImagesEnum.kachel_hybrid_ur_blue_gray:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.UR_blue_gray.xaml";
                        break;
                    case ImagesEnum.kachel_hor:
                        // kachel_hor and kachel_hybrid read different files, hor64.xaml and
                        // hor64_blue_blue.xaml. They are two resources, two parses and two cache
                        // entries, even though their names share a stem.
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.hor64.xaml";
                        break;
                    case ImagesEnum.kachel_hor_gray:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.hor64_gray.xaml";
                        break;

                    case ImagesEnum.kachel_connLAN:
                        // The conn values are independent keys. Requesting kachel_connLAN never
                        // loads or caches kachel_connLAN_gray; each is loaded only on its own
                        // first request.
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.connLAN_64x64.xaml";
                        break;
                    case ImagesEnum.kachel_connWLAN:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.connWLAN_64x64.xaml";
                        break;
                    case ImagesEnum.kachel_connLAN_gray:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.connLAN_gray_64x64.xaml";
                        break;
                    case ImagesEnum.kachel_connWLAN_gray:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.connWLAN_gray_64x64.xaml";
                        break;
                    case ImagesEnum.kachel_connNothing:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.connNothing_64x64.xaml";
                        break;
                    case ImagesEnum.kachel_wlan_hor:
                        // The wlan corner values reuse the corner names of the plain set above but
                        // point at wlan_ files. Each corner therefore exists twice, as separate
                        // resources with separate cache entries.
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.wlan_hor_64.xaml";
                        break;
                    case ImagesEnum.kachel_wlan_ol:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.wlan_OL.xaml";
                        break;
                    case ImagesEnum.kachel_wlan_or:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.wlan_OR.xaml";
                        break;
                    case ImagesEnum.kachel_wlan_ul:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.wlan_UL.xaml";
                        break;
                    case ImagesEnum.kachel_wlan_ur:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.wlan_UR.xaml";
                        break;
                    case ImagesEnum.kachel_router:
                        // Each router value in this run names its own file. If one of these
                        // strings no longer matches an embedded resource, the only symptom is a
                        // null image for that value at run time, and the next request tries the
                        // lookup again.
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.router_allg40_64x64.xaml";
                        break;
                    case ImagesEnum.kachel_router_303v:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.w303v_48_64x64.xaml";
                        break;
                    case ImagesEnum.kachel_router_503v:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.w503v_48_64x64.xaml";
                        break;
                    case ImagesEnum.kachel_router_504v:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.w504v_48_64x64.xaml";
                        break;
                    case ImagesEnum.kachel_router_700_701_721v:
                        // Each case assigns exactly one string and there is no fallback chain. If
                        // this resource is missing, the value yields null; it does not try any of
                        // the per-number files that other cases name.
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.w700_701_721V_48_64x64.xaml";
                        break;
                    case ImagesEnum.kachel_router_720v:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.w720V_48_64x64.xaml";
                        break;
                    case ImagesEnum.kachel_router_900v:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.w900v_48_64x64.xaml";
                        break;
                    case ImagesEnum.kachel_router_920v:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.w920v_48_64x64.xaml";
                        break;
                    case ImagesEnum.kachel_router_921v:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.w921v_48_64x64.xaml";
                        break;
                    case ImagesEnum.kachel_router_502v:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.w502v_48_64x64.xaml";
                        break;
                    case ImagesEnum.kachel_router_700v:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.w700v_48_64x64.xaml";
                        break;
                    case ImagesEnum.kachel_router_701v:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.w701v_48_64x64.xaml";
                        break;
                    case ImagesEnum.kachel_router_721v:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.w721v_48_64x64.xaml";
                        break;
                    case ImagesEnum.kachel_router_722v:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.w722v_48_64x64.xaml";
                        break;
                    case ImagesEnum.kachel_router_723v:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.w723v_48_64x64.xaml";
                        break;
                    case ImagesEnum.kachel_router_724v:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.w724v_48_64x64.xaml";
                        break;
                    case ImagesEnum.kachel_router_avm_7390:
                        // The Kacheln and Router folders can hold files with similar stems. The
                        // folder segment in the string decides which one is read, so the same stem
                        // under another folder is a different resource and a different cache key.
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.fritz7390_48_64x64.xaml";
                        break;
                    case ImagesEnum.kachel_connEinwahl:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.connEinwahl_64x64.xaml";
                        break;

                    case ImagesEnum.kachel_einwahlverbindung:
                        // The double underscore in this file name is part of the resource name and
                        // must stay as written. The loader does not normalise the string before
                        // the lookup, so collapsing it to one underscore would name a resource
                        // that does not exist.
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.einwahlverbindung40__64x64.xaml";
                        break;
                    case ImagesEnum.kachel_hotspot:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.hotspot36_64x64.xaml";
                        break;
                    case ImagesEnum.kachel_pcproxy:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.pcproxy40_64x64.xaml";
                        break;

                    // The Router group holds both 32x32 and 48-on-64x64 variants; the size is part
                    // of the file name, not the folder.
                    case ImagesEnum.Router_32_303v:
                        // Example: Router_32_303v resolves to Images.Router.w303v_32x32.xaml,
                        // while kachel_router_303v above resolves to
                        // Images.Kacheln.w303v_48_64x64.xaml. That is two values, two resources
                        // and two cache entries for what may look like one device.
                        relPath = "ObmeRia.View.Resources.Images.Router.w303v_32x32.xaml";
                        break;
                    case ImagesEnum.Router_32_502v:
                        relPath = "ObmeRia.View.Resources.Images.Router.w502v_32x32.xaml";
                        break;
                    case ImagesEnum.Router_32_503v:
                        relPath = "ObmeRia.View.Resources.Images.Router.w503v_32x32.xaml";
                        break;
                    case ImagesEnum.Router_32_504v:
                        relPath = "ObmeRia.View.Resources.Images.Router.w504v_32x32.xaml";
                        break;
                    case ImagesEnum.Router_32_700v:
                        relPath = "ObmeRia.View.Resources.Images.Router.w700v_32x32.xaml";
                        break;
                    case ImagesEnum.Router_32_701v:
                        relPath = "ObmeRia.View.Resources.Images.Router.w701v_32x32.xaml";
                        break;
                    case ImagesEnum.Router_32_720v:
                        relPath = "ObmeRia.View.Resources.Images.Router.w720v_32x32.xaml";
                        break;
                    case ImagesEnum.Router_32_721v:
                        relPath = "ObmeRia.View.Resources.Images.Router.w721v_32x32.xaml";
                        break;
                    case ImagesEnum.Router_32_722v:
                        relPath = "ObmeRia.View.Resources.Images.Router.w722v_32x32.xaml";
                        break;
                    case ImagesEnum.Router_32_723v:
                        relPath = "ObmeRia.View.Resources.Images.Router.w723v_32x32.xaml";
                        break;
                    case ImagesEnum.Router_32_724v:
                        relPath = "ObmeRia.View.Resources.Images.Router.w724v_32x32.xaml";
                        break;
                    case ImagesEnum.Router_32_900v:
                        relPath = "ObmeRia.View.Resources.Images.Router.w900v_32x32.xaml";
                        break;
                    case ImagesEnum.Router_32_920v:
                        relPath = "ObmeRia.View.Resources.Images.Router.w920v_32x32.xaml";
                        break;
                    case ImagesEnum.Router_32_921v:
                        relPath = "ObmeRia.View.Resources.Images.Router.w921v_32x32.xaml";
                        break;

                    case ImagesEnum.Bridge_32_w100:
                        // Bridge_32_w100 and Bridge_32b_w100 read the _32x32 and _32x32_02 files.
                        // The b in the second member corresponds to a distinct file, not to a
                        // different size.
                        relPath = "ObmeRia.View.Resources.Images.Router.w100_32x32.xaml";
                        break;
                    case ImagesEnum.Bridge_32b_w100:
                        relPath = "ObmeRia.View.Resources.Images.Router.w100_32x32_02.xaml";
                        break;
                    case ImagesEnum.Bridge_32_w101:
                        relPath = "ObmeRia.View.Resources.Images.Router.w101_32x32.xaml";
                        break;
                    case ImagesEnum.Bridge_64_w101:
                        relPath = "ObmeRia.View.Resources.Images.Router.w101_48_64x64.xaml";
                        break;
                    case ImagesEnum.Bridge_32_w102:
                        relPath = "ObmeRia.View.Resources.Images.Router.w300_32x32.xaml";
                        break;
                    case ImagesEnum.AVMRouter_32_7170:
                        // The 32 and 48 pairs in this run map to _32x32 and _48_64x64 files. A
                        // caller picks the size by picking the enum value. The loader returns the
                        // drawing at its authored size, and any scaling is left to the element
                        // that shows it.
                        relPath = "ObmeRia.View.Resources.Images.Router.7170_32x32.xaml";
                        break;
                    case ImagesEnum.AVMRouter_48_7170:
                        relPath = "ObmeRia.View.Resources.Images.Router.7170_48_64x64.xaml";
                        break;
                    case ImagesEnum.AVMRouter_32_7270:
                        relPath = "ObmeRia.View.Resources.Images.Router.7270_32x32.xaml";
                        break;
                    case ImagesEnum.AVMRouter_48_7270:
                        relPath = "ObmeRia.View.Resources.Images.Router.7270_48_64x64.xaml";
                        break;
                    case ImagesEnum.AVMRouter_32_7390:
                        relPath = "ObmeRia.View.Resources.Images.Router.fritz7390_32x32.xaml";
                        break;
                    case ImagesEnum.LGNas_32:
                        relPath = "ObmeRia.View.Resources.Images.Router.LGNAS_32x32.xaml";
                        break;
                    case ImagesEnum.Router_32_LTE:
                        // The LTE and LTE2 values use the SPLTE and SPLTE2 stems, and each pair
                        // again splits into a 32x32 file and a 48_64x64 file.
                        relPath = "ObmeRia.View.Resources.Images.Router.SPLTE_32x32.xaml";
                        break;
                    case ImagesEnum.Router_48_LTE:
                        relPath = "ObmeRia.View.Resources.Images.Router.SPLTE_48_64x64.xaml";
                        break;
                    case ImagesEnum.Speedfon700_32:
                        relPath = "ObmeRia.View.Resources.Images.Router.speedfon700_32x32.xaml";
                        break;
                    case ImagesEnum.Router_32_LTE2:
                        relPath = "ObmeRia.View.Resources.Images.Router.SPLTE2_32x32.xaml";
                        break;
                    case ImagesEnum.Router_48_LTE2:
                        relPath = "ObmeRia.View.Resources.Images.Router.SPLTE2_48_64x64.xaml";
                        break;

                    case ImagesEnum.topologie_EigenerPc:
                        // The Topologie group starts here. Its file names carry two-number sizes
                        // such as 64x48 or 24x64. Like every size token in these names, they are
                        // only text to the loader.
                        relPath = "ObmeRia.View.Resources.Images.Topologie.eigenerPC_32_64x64.xaml";
                        break;
                    case ImagesEnum.topologie_Hor:
                        relPath = "ObmeRia.View.Resources.Images.Topologie.hor64_64x48.xaml";
                        break;
                    case ImagesEnum.topologie_Hor24:
                        relPath = "ObmeRia.View.Resources.Images.Topologie.hor24_24x64.xaml";
                        break;
                    case ImagesEnum.topologie_HorT:
                        relPath = "ObmeRia.View.Resources.Images.Topologie.hor64_T_64x48.xaml";
                        break;
                    case ImagesEnum.topologie_LetzteZeile:
                        relPath = "ObmeRia.View.Resources.Images.Topologie.letzteZeile_64x48.xaml";
                        break;
                    case ImagesEnum.topologie_MittlereZeile:
                        relPath = "ObmeRia.View.Resources.Images.Topologie.mittlereZeile_64x48.xaml";
                        break;
                    case ImagesEnum.topologie_PC:
                        relPath = "ObmeRia.View.Resources.Images.Topologie.PC_32_64x64.xaml";
                        break;
                    case ImagesEnum.topologie_Router:
                        relPath = "ObmeRia.View.Resources.Images.Topologie.Router_32_64x64.xaml";
                        break;
                    case ImagesEnum.topologie_unbekanntes_Netzwerkgeraet:
                        relPath = "ObmeRia.View.Resources.Images.Topologie.unb_Netzwerkg_32_64x64.xaml";
                        break;
                    case ImagesEnum.topologie_singleXdisconnected:
                        // topologie_singleXdisconnected and singleXdisconnected, two cases below,
                        // read different folders and file names:
                        // Topologie.singleXdisconnected.xaml and Kacheln.disconnected.xaml. They
                        // are not interchangeable, and each is cached on its own.
                        relPath = "ObmeRia.View.Resources.Images.Topologie.singleXdisconnected.xaml";
                        break;
                    case ImagesEnum.topologie_NetworkInfrastructureSeparation:
                        relPath = "ObmeRia.View.Resources.Images.Topologie.infrastructureSeparation_64x32.xaml";
                        break;
                    case ImagesEnum.singleXdisconnected:
                        relPath = "ObmeRia.View.Resources.Images.Kacheln.disconnected.xaml";
                        break;

                    // The numeric suffix on these enum names follows the number prefix of the
                    // resource file names, for example Internet_13 maps to 13_Internet.
                    case ImagesEnum.VerbUebersicht_01:
                        // Most Icons entries end in _01. Variants of one icon differ in that last
                        // token: Computer_12, Computer2_12 and Computer3_12 below read the _01,
                        // _02 and _03 files of the 12_Computer stem.
                        relPath = "ObmeRia.View.Resources.Images.Icons.01_VerbUebersicht_32x32_01.xaml";
                        break;
                    case ImagesEnum.Netzwerkuebers_02:
                        relPath = "ObmeRia.View.Resources.Images.Icons.02_Netzwerkuebers_32x32_01.xaml";
                        break;
                    case ImagesEnum.Freigabe_03:
                        relPath = "ObmeRia.View.Resources.Images.Icons.03_Freigabe_32x32_01.xaml";
                        break;
                    case ImagesEnum.Netzwerkfreig_04:
                        relPath = "ObmeRia.View.Resources.Images.Icons.04_Netzwerkfreig_32x32_01.xaml";
                        break;
                    case ImagesEnum.RouterEinst_05:
                        relPath = "ObmeRia.View.Resources.Images.Icons.05_RouterEinst_32x32_01.xaml";
                        break;

                    case ImagesEnum.RouterEinst_05_grey:
                        // RouterEinst_05_grey reads the _02 file of the same stem, not the _01
                        // file with a filter. Nothing in the loader changes colours, so every grey
                        // look must exist as its own resource.
                        relPath = "ObmeRia.View.Resources.Images.Icons.05_RouterEinst_32x32_02.xaml";
                        break;
                    case ImagesEnum.HotspotEinst_06:
                        relPath = "ObmeRia.View.Resources.Images.Icons.06_HotspotEinst_32x32_01.xaml";
                        break;
                    case ImagesEnum.Infos_07:
                        relPath = "ObmeRia.View.Resources.Images.Icons.07_Infos_32x32_01.xaml";
                        break;
                    case ImagesEnum.Hilfe_08:
                        relPath = "ObmeRia.View.Resources.Images.Icons.08_Hilfe_32x32_01.xaml";
                        break;
                    case ImagesEnum.Einstellungen_09:
                        relPath = "ObmeRia.View.Resources.Images.Icons.09_Einstellungen_32x32_01.xaml";
                        break;
                    case ImagesEnum.VerbEinrichten_10:
                        relPath = "ObmeRia.View.Resources.Images.Icons.10_VerbEinrichten_32x32_01.xaml";
                        break;
                    case ImagesEnum.Verbinden_10:
                        // Verbinden_10 shares the 10 prefix with VerbEinrichten_10 but names a
                        // longer file ending in _24. A shared number does not make two members
                        // aliases; they are separate keys and separate files.
                        relPath = "ObmeRia.View.Resources.Images.Icons.10_VerbEinr_Verbinden_32x32_24.xaml";
                        break;
                    case ImagesEnum.VerbNetzwerke_11:
                        relPath = "ObmeRia.View.Resources.Images.Icons.11_VerbNetzwerke_32x32_01.xaml";
                        break;
                    case ImagesEnum.Computer_12:
                        relPath = "ObmeRia.View.Resources.Images.Icons.12_Computer_32x32_01.xaml";
                        break;
                    case ImagesEnum.Computer2_12:
                        relPath = "ObmeRia.View.Resources.Images.Icons.12_Computer_32x32_02.xaml";
                        break;
                    case ImagesEnum.Computer3_12:
                        relPath = "ObmeRia.View.Resources.Images.Icons.12_Computer_32x32_03.xaml";
                        break;
                    case ImagesEnum.Eigener_Computer_12a:
                        // The 12a files keep the letter in their prefix, 12a_eigenerComputer. The
                        // enum suffix _12a mirrors it, and the _01 to _03 variants follow the same
                        // pattern as the 12_Computer set above.
                        relPath = "ObmeRia.View.Resources.Images.Icons.12a_eigenerComputer_32x32_01.xaml";
                        break;
                    case ImagesEnum.Eigener_Computer2_12a:
                        relPath = "ObmeRia.View.Resources.Images.Icons.12a_eigenerComputer_32x32_02.xaml";
                        break;
                    case ImagesEnum.Eigener_Computer3_12a:
                        relPath = "ObmeRia.View.Resources.Images.Icons.12a_eigenerComputer_32x32_03.xaml";
                        break;
                    case ImagesEnum.Internet_13:
                        relPath = "ObmeRia.View.Resources.Images.Icons.13_Internet_32x32_01.xaml";
                        break;
                    case ImagesEnum.ModemRouter_14:
                        relPath = "ObmeRia.View.Resources.Images.Icons.14_ModemRouter_32x32_01.xaml";
                        break;

                    case ImagesEnum.ModemRouter2_14:
                        // ModemRouter2, 3 and 4 map to the _02, _03 and _04 files.
                        // ModemRouter4_14_grey appends _grey to the _04 name instead of using a
                        // new number, so the grey file name cannot be derived from a fixed
                        // numbering rule.
                        relPath = "ObmeRia.View.Resources.Images.Icons.14_ModemRouter_32x32_02.xaml";
                        break;
                    case ImagesEnum.ModemRouter3_14:
                        relPath = "ObmeRia.View.Resources.Images.Icons.14_ModemRouter_32x32_03.xaml";
                        break;
                    case ImagesEnum.ModemRouter4_14:
                        relPath = "ObmeRia.View.Resources.Images.Icons.14_ModemRouter_32x32_04.xaml";
                        break;
                    case ImagesEnum.ModemRouter4_14_grey:
                        relPath = "ObmeRia.View.Resources.Images.Icons.14_ModemRouter_32x32_04_grey.xaml";
                        break;

                    case ImagesEnum.LAN_15:
                        relPath = "ObmeRia.View.Resources.Images.Icons.15_LAN_32x32_01.xaml";
                        break;
                    case ImagesEnum.Einwahlverb_16:
                        relPath = "ObmeRia.View.Resources.Images.Icons.16_Einwahlverb_32x32_01.xaml";
                        break;
                    case ImagesEnum.WLANRouter_17:
                        relPath = "ObmeRia.View.Resources.Images.Icons.17_WLANRouter_32x32_01.xaml";
                        break;
                    case ImagesEnum.WLANVerbindung_18:
                        relPath = "ObmeRia.View.Resources.Images.Icons.18_WLANVerbindung_32x32_01.xaml";
                        break;

                    case ImagesEnum.HotSpot_19:
                        relPath = "ObmeRia.View.Resources.Images.Icons.19_HotSpot_32x32_01.xaml";
                        break;
                    case ImagesEnum.HotSpot_19_gray:
                        relPath = "ObmeRia.View.Resources.Images.Icons.19_HotSpot_32x32_02.xaml";
                        break;

                    case ImagesEnum.Settopbox_20:
                        relPath = "ObmeRia.View.Resources.Images.Icons.20_Settopbox_32x32_01.xaml";
                        break;

                    case ImagesEnum.USBFestplatte_21:
                        relPath = "ObmeRia.View.Resources.Images.Icons.21_USBFestplatte_32x32_01.xaml";
                        break;
                    case ImagesEnum.USBStick_22:
                        relPath = "ObmeRia.View.Resources.Images.Icons.22_USBStick_32x32_01.xaml";
                        break;
                    case ImagesEnum.Konsole_23:
                        relPath = "ObmeRia.View.Resources.Images.Icons.23_Konsole_32x32_01.xaml";
                        break;
                    case ImagesEnum.NAS_24:
                        relPath = "ObmeRia.View.Resources.Images.Icons.24_NAS_32x32_01.xaml";
                        break;
                    case ImagesEnum.Scanner_25:
                        relPath = "ObmeRia.View.Resources.Images.Icons.25_Scanner_32x32_01.xaml";
                        break;
                    case ImagesEnum.Drucker_26:
                        relPath = "ObmeRia.View.Resources.Images.Icons.26_Drucker_32x32_01.xaml";
                        break;
                    case ImagesEnum.DruckerEinbinden_26:
                        // Drucker_26, DruckerEinbinden_26 and DruckerStandard_26 share the
                        // 26_Drucker stem and end in _01, _24_02 and _24_03. That is three values
                        // and three files, each parsed once on first use.
                        relPath = "ObmeRia.View.Resources.Images.Icons.26_Drucker_32x32_24_02.xaml";
                        break;
                    case ImagesEnum.DruckerStandard_26:
                        relPath = "ObmeRia.View.Resources.Images.Icons.26_Drucker_32x32_24_03.xaml";
                        break;
                    case ImagesEnum.Kamera_27:
                        relPath = "ObmeRia.View.Resources.Images.Icons.27_Kamera_32x32_01.xaml";
                        break;
                    case ImagesEnum.CDLaufwerk_28:
                        relPath = "ObmeRia.View.Resources.Images.Icons.28_CDLaufwerk_32x32_01.xaml";
                        break;
                    case ImagesEnum.WLAN_Verfuegbar_29a:
                        relPath = "ObmeRia.View.Resources.Images.Icons.29a_verfuegbar_32x32_01.xaml";
                        break;

                    case ImagesEnum.WLAN_Nicht_verfuegbar_29b:
                        relPath = "ObmeRia.View.Resources.Images.Icons.29b_n_verfueg_32x32_01.xaml";
                        break;
                    case ImagesEnum.Verbunden_30a:
                        relPath = "ObmeRia.View.Resources.Images.Icons.30a_verbunden_32x32_01.xaml";
                        break;
                    case ImagesEnum.n_Verbunden_30b:
                        relPath = "ObmeRia.View.Resources.Images.Icons.30b_n_verbunden_32x32_01.xaml";
                        break;
                    case ImagesEnum.Aktualisieren_Background_31:
                        // The three Aktualisieren values name separate files ending in _BG,
                        // _pfeile and _01. Each is parsed and cached on its own, so a view that
                        // uses the first two together holds two cache entries, not one.
                        relPath = "ObmeRia.View.Resources.Images.Icons.31_Aktualisie_32x32_BG.xaml";
                        break;
                    case ImagesEnum.Aktualisieren_Pfeile_31:
                        relPath = "ObmeRia.View.Resources.Images.Icons.31_Aktualisie_32x32_pfeile.xaml";
                        break;
                    case ImagesEnum.Aktualisieren_31:
                        relPath = "ObmeRia.View.Resources.Images.Icons.31_Aktualisieren_32x32_01.xaml";
                        break;

                    case ImagesEnum.VerschlWPA_32:
                        relPath = "ObmeRia.View.Resources.Images.Icons.32_VerschlWPA_32x32_01.xaml";
                        break;
                    case ImagesEnum.VerschlWEP_33:
                        relPath = "ObmeRia.View.Resources.Images.Icons.33_VerschlWEP_32x32_01.xaml";
                        break;
                    case ImagesEnum.KeineVerschl_34:
                        relPath = "ObmeRia.View.Resources.Images.Icons.34_KeineVerschl_32x32_01.xaml";
                        break;
                    case ImagesEnum.Signalstaerke_35a:
                        // The six values 35a to 35f map one-to-one onto six files that differ only
                        // in the letter after 35. Each needs its own case, because the switch
                        // cannot build the name from a letter.
                        relPath = "ObmeRia.View.Resources.Images.Icons.35a_Signalstaerke_32x32_01.xaml";
                        break;
                    case ImagesEnum.Signalstaerke_35b:
                        relPath = "ObmeRia.View.Resources.Images.Icons.35b_Signalstaerke_32x32_01.xaml";
                        break;
                    case ImagesEnum.Signalstaerke_35c:
                        relPath = "ObmeRia.View.Resources.Images.Icons.35c_Signalstaerke_32x32_01.xaml";
                        break;
                    case ImagesEnum.Signalstaerke_35d:
                        relPath = "ObmeRia.View.Resources.Images.Icons.35d_Signalstaerke_32x32_01.xaml";
                        break;
                    case ImagesEnum.Signalstaerke_35e:
                        relPath = "ObmeRia.View.Resources.Images.Icons.35e_Signalstaerke_32x32_01.xaml";
                        break;
                    case ImagesEnum.Signalstaerke_35f:
                        relPath = "ObmeRia.View.Resources.Images.Icons.35f_Signalstaerke_32x32_01.xaml";
                        break;
                    case ImagesEnum.AnsWechsel_36:
                        relPath = "ObmeRia.View.Resources.Images.Icons.36_AnsWechsel_32x32_24.xaml";
                        break;

                    case ImagesEnum.Ordner_open_37:
                        // Ordner_open_gray_37 appends _gray after the _01 token, while some other
                        // grey icons use an _02 file instead. Since no single rule produces the
                        // file name from the enum member, every string here is written out in
                        // full.
                        relPath = "ObmeRia.View.Resources.Images.Icons.37_Ordner_open_32x32_01.xaml";
                        break;
                    case ImagesEnum.Ordner_open_gray_37:
                        relPath = "ObmeRia.View.Resources.Images.Icons.37_Ordner_open_32x32_01_gray.xaml";
                        break;
                    case ImagesEnum.WebIF_open_37_24:
                        relPath = "ObmeRia.View.Resources.Images.Icons.37_WebIF_open_32x32_24.xaml";
                        break;
                    case ImagesEnum.GerHinzufue_38:
                        relPath = "ObmeRia.View.Resources.Images.Icons.38_GerHinzufue_32x32_01.xaml";
                        break;
                    case ImagesEnum.UnbekanntesNetzwerkgeraet1_38a:
                        relPath = "ObmeRia.View.Resources.Images.Icons.38a_UnbekanntesNetzwerkgeraet_32x32_01.xaml";
                        break;
                    case ImagesEnum.UnbekanntesNetzwerkgeraet2_38a:
                        relPath = "ObmeRia.View.Resources.Images.Icons.38a_UnbekanntesNetzwerkgeraet_32x32_02.xaml";
                        break;
                    case ImagesEnum.UnbekanntesNetzwerkgeraet3_38a:
                        relPath = "ObmeRia.View.Resources.Images.Icons.38a_UnbekanntesNetzwerkgeraet_32x32_03.xaml";
                        break;
                    case ImagesEnum.GerFreigeben_39:
                        relPath = "ObmeRia.View.Resources.Images.Icons.39_GerFreigeben_32x32_01.xaml";
                        break;
                    case ImagesEnum.GemeinDateien_40:
                        relPath = "ObmeRia.View.Resources.Images.Icons.40_GemeinDateien_32x32_01.xaml";
                        break;
                    case ImagesEnum.Ordner_41:
                        relPath = "ObmeRia.View.Resources.Images.Icons.41_Ordner_32x32_01.xaml";
                        break;

                    case ImagesEnum.OrdnerFilm_42:
                        // Pairs such as OrdnerFilm_42 and OrdnerFilm_42_24 map to the _01 and _24
                        // files. The _24 in the enum member matches the _24 in the file name, and
                        // both stay independent cache entries.
                        relPath = "ObmeRia.View.Resources.Images.Icons.42_OrdnerFilm_32x32_01.xaml";
                        break;
                    case ImagesEnum.OrdnerFilm_42_24:
                        relPath = "ObmeRia.View.Resources.Images.Icons.42_OrdnerFilm_32x32_24.xaml";
                        break;
                    case ImagesEnum.OrdnerMusik_43:
                        relPath = "ObmeRia.View.Resources.Images.Icons.43_OrdnerMusik_32x32_01.xaml";
                        break;
                    case ImagesEnum.OrdnerBilder_44:
                        relPath = "ObmeRia.View.Resources.Images.Icons.44_OrdnerBilder_32x32_01.xaml";
                        break;
                    case ImagesEnum.Aktivieren_45a:
                        relPath = "ObmeRia.View.Resources.Images.Icons.45a_Aktivieren_32x32_01.xaml";
                        break;
                    case ImagesEnum.Deaktivieren_45b:
                        relPath = "ObmeRia.View.Resources.Images.Icons.45b_Deaktivieren_32x32_01.xaml";
                        break;
                    case ImagesEnum.Entfernen_46:
                        // Entfernen_46 and Entfernen_49a, further down, share a word but belong to
                        // different number groups and read different files, so one cannot stand in
                        // for the other.
                        relPath = "ObmeRia.View.Resources.Images.Icons.46_Entfernen_32x32_01.xaml";
                        break;
                    case ImagesEnum.Entfernen_46_24:
                        relPath = "ObmeRia.View.Resources.Images.Icons.46_Entfernen_32x32_24.xaml";
                        break;

                    case ImagesEnum.WinMedienFreig_47:
                        relPath = "ObmeRia.View.Resources.Images.Icons.47_WinMedienFreig_32x32_01.xaml";
                        break;
                    case ImagesEnum.OrdnerFreig_48:
                        relPath = "ObmeRia.View.Resources.Images.Icons.48_OrdnerFreig_32x32_01.xaml";
                        break;
                    case ImagesEnum.OrdnerFreig_48_24:
                        relPath = "ObmeRia.View.Resources.Images.Icons.48_OrdnerFreig_32x32_24.xaml";
                        break;
                    case ImagesEnum.Einbinden_49:
                        relPath = "ObmeRia.View.Resources.Images.Icons.49_Einbinden_32x32_01.xaml";
                        break;
                    case ImagesEnum.Einbinden_49_24:
                        relPath = "ObmeRia.View.Resources.Images.Icons.49_Einbinden_32x32_24.xaml";
                        break;
                    case ImagesEnum.Entfernen_49a:
                        relPath = "ObmeRia.View.Resources.Images.Icons.49a_Entfernen_32x32_24.xaml";
                        break;
                    case ImagesEnum.NetZugangAend_50:
                        relPath = "ObmeRia.View.Resources.Images.Icons.50_NetZugangAend_32x32_01.xaml";
                        break;
                    case ImagesEnum.NetZugangEinstellAend_50:
                        relPath = "ObmeRia.View.Resources.Images.Icons.50_NetZugAend_VerbEinstellAendern_32x32_24.xaml";
                        break;
                    case ImagesEnum.FunkEinst_51:
                        relPath = "ObmeRia.View.Resources.Images.Icons.51_FunkEinst_32x32_01.xaml";
                        break;

                    case ImagesEnum.FunkEinst_51_grey:
                        relPath = "ObmeRia.View.Resources.Images.Icons.51_FunkEinst_32x32_02.xaml";
                        break;


                    case ImagesEnum.TelefonieEinst_52:
                        relPath = "ObmeRia.View.Resources.Images.Icons.52_TelefonieEinst_32x32_01.xaml";
                        break;
                    case ImagesEnum.Einstellungen_53:
                        relPath = "ObmeRia.View.Resources.Images.Icons.53_Einstellungen_32x32_01.xaml";
                        break;
                    case ImagesEnum.SicherStatus_54:
                        relPath = "ObmeRia.View.Resources.Images.Icons.54_SicherStatus_32x32_01.xaml";
                        break;
                    case ImagesEnum.Systemanalyse_55:
                        relPath = "ObmeRia.View.Resources.Images.Icons.55_Systemanalyse_32x32_01.xaml";
                        break;
                    case ImagesEnum.VerbTest_56:
                        relPath = "ObmeRia.View.Resources.Images.Icons.56_VerbTest_32x32_01.xaml";
                        break;
                    case ImagesEnum.VerbTestFailed_57:
                        // VerbTestFailed_57 and VerbTrennen_57 share the 57 prefix and resolve to
                        // two different files, the second one with a _24 ending.
                        relPath = "ObmeRia.View.Resources.Images.Icons.57_VerbTestFailed_32x32_01.xaml";
                        break;

                    case ImagesEnum.VerbTrennen_57:
                        relPath = "ObmeRia.View.Resources.Images.Icons.57_VerbTstFail_Trennen_32x32_24.xaml";
                        break;
                    case ImagesEnum.FAQ_58:
                        relPath = "ObmeRia.View.Resources.Images.Icons.58_FAQ_32x32_01.xaml";
                        break;
                    case ImagesEnum.NuetzLinks_59:
                        relPath = "ObmeRia.View.Resources.Images.Icons.59_NuetzLinks_32x32_01.xaml";
                        break;
                    case ImagesEnum.Ferndiagnose_60:
                        relPath = "ObmeRia.View.Resources.Images.Icons.60_Ferndiagnose_32x32_01.xaml";
                        break;
                    case ImagesEnum.Status_gruen_61a:
                        // Status_gruen_61a, Status_gelb_61b and Status_rot_61c map to three files
                        // that differ only in the letter and word after 61. Switching a status
                        // display between them means requesting a different enum value each time;
                        // after the first load, each is a cache hit.
                        relPath = "ObmeRia.View.Resources.Images.Icons.61a_Status_gruen_32x32_01.xaml";
                        break;
                    case ImagesEnum.Status_gelb_61b:
                        relPath = "ObmeRia.View.Resources.Images.Icons.61b_Status_gelb_32x32_01.xaml";
                        break;
                    case ImagesEnum.Status_rot_61c:
                        relPath = "ObmeRia.View.Resources.Images.Icons.61c_Status_rot_32x32_01.xaml";
                        break;
                    case ImagesEnum.OnlineHilfe_62:
                        relPath = "ObmeRia.View.Resources.Images.Icons.62_OnlineHilfe_32x32_01.xaml";
                        break;
                    case ImagesEnum.Produkte_63:
                        relPath = "ObmeRia.View.Resources.Images.Icons.63_Produkte_32x32_01.xaml";
                        break;
                    case ImagesEnum.AEN_64:
                        // AEN_64 carries no size token in its file name. The loader needs none,
                        // since the size comes from the drawing itself.
                        relPath = "ObmeRia.View.Resources.Images.Icons.64_AEN.xaml";
                        break;
                    case ImagesEnum.WLANSuchen_65a:
                        relPath = "ObmeRia.View.Resources.Images.Icons.65_WLANSuchen_32x32_01.xaml";
                        break;
                    case ImagesEnum.HotSpotSuchen_65b:
                        relPath = "ObmeRia.View.Resources.Images.Icons.65b_HotSpotSuchen_32x32_01.xaml";
                        break;
                    case ImagesEnum.BlauPfeil1_68:
                        relPath = "ObmeRia.View.Resources.Images.Icons.68_BlauPfeil_32x32_01.xaml";
                        break;

                    case ImagesEnum.BlauPfeil2_68:
                        relPath = "ObmeRia.View.Resources.Images.Icons.68_BlauPfeil_32x32_02.xaml";
                        break;
                    case ImagesEnum.TV_70:
                        relPath = "ObmeRia.View.Resources.Images.Icons.70_TV_32x32_01.xaml";
                        break;
                    case ImagesEnum.Radio_71:
                        relPath = "ObmeRia.View.Resources.Images.Icons.71_Radio_32x32_01.xaml";
                        break;
                    case ImagesEnum.WLANFehlerAusrufezeichen_80:
                        // Four error values come from the 80 files. WLAN and LAN each have an _01
                        // file and an _02 file, reached through the members ending in _80 and _80b
                        // respectively.
                        relPath = "ObmeRia.View.Resources.Images.Icons.80_WLANFehler_32x32_01.xaml";
                        break;
                    case ImagesEnum.WLANFehlerHaken_80b:
                        relPath = "ObmeRia.View.Resources.Images.Icons.80_WLANFehler_32x32_02.xaml";
                        break;
                    case ImagesEnum.LANFehlerAusrufezeichen_80:
                        relPath = "ObmeRia.View.Resources.Images.Icons.80_LANFehler_32x32_01.xaml";
                        break;
                    case ImagesEnum.LANFehlerHaken_80b:
                        relPath = "ObmeRia.View.Resources.Images.Icons.80_LANFehler_32x32_02.xaml";
                        break;
                    case ImagesEnum.Calendar_81:
                        relPath = "ObmeRia.View.Resources.Images.Icons.81_Calendar_32x32_01.xaml";
                        break;
                    case ImagesEnum.Hinweis_82a:
                        relPath = "ObmeRia.View.Resources.Images.Icons.82_Hinweis_32x32_01.xaml";
                        break;

                    case ImagesEnum.Hinweis_82b:
                        relPath = "ObmeRia.View.Resources.Images.Icons.82_Hinweis_32x32_02.xaml";
                        break;
                    case ImagesEnum.Nutzungskontrolle_84:
                        relPath = "ObmeRia.View.Resources.Images.Icons.84_Nutzungskontrolle_32x32_01.xaml";
                        break;

                    case ImagesEnum.Statistik_86:
                        relPath = "ObmeRia.View.Resources.Images.Icons.86_Statistik_32x32_01.xaml";
                        break;

                    case ImagesEnum.PopupSym2_90:
                        relPath = "ObmeRia.View.Resources.Images.Icons.90_PopupSym_32x32_02.xaml";
                        break;
                    case ImagesEnum.Achtung_91:
                        relPath = "ObmeRia.View.Resources.Images.Icons.91_Achtung_32x32_01.xaml";
                        break;
                    case ImagesEnum.Fehler_92:
                        relPath = "ObmeRia.View.Resources.Images.Icons.92_Fehler_32x32_01.xaml";
                        break;
                    case ImagesEnum.Mail_93:
                        relPath = "ObmeRia.View.Resources.Images.Icons.93_Mail_32x32_01.xaml";
                        break;

                    case ImagesEnum.CloseSym1_94:
                        // The close, max and min symbols carry extra size tokens such as _18, _14
                        // or _24 after the base size. The RED values read separate 95_RED_ files,
                        // so a red variant is never produced from the plain one.
                        relPath = "ObmeRia.View.Resources.Images.Icons.94_CloseSym_18_01.xaml";
                        break;
                    case ImagesEnum.CloseSym2_94:
                        relPath = "ObmeRia.View.Resources.Images.Icons.94_CloseSym_32x32_18_01.xaml";
                        break;
                    case ImagesEnum.CloseSym3_94:
                        relPath = "ObmeRia.View.Resources.Images.Icons.94_CloseSym_32x32_24_01.xaml";
                        break;
                    case ImagesEnum.CloseSym_95_14:
                        relPath = "ObmeRia.View.Resources.Images.Icons.95_CloseSym_32x32_14_01.xaml";
                        break;
                    case ImagesEnum.CloseSym2_95:
                        relPath = "ObmeRia.View.Resources.Images.Icons.95_CloseSym_32x32_02.xaml";
                        break;
                    case ImagesEnum.CloseSym_95_14_RED:
                        relPath = "ObmeRia.View.Resources.Images.Icons.95_RED_CloseSym_32x32_14_01.xaml";
                        break;
                    case ImagesEnum.CloseSym2_95_RED:
                        relPath = "ObmeRia.View.Resources.Images.Icons.95_RED_CloseSym_32x32_02.xaml";
                        break;
                    case ImagesEnum.MaxSym_95:
                        relPath = "ObmeRia.View.Resources.Images.Icons.95_MaxSym_32x32_14_02.xaml";
                        break;
                    case ImagesEnum.MinSym_95:
                        relPath = "ObmeRia.View.Resources.Images.Icons.95_MinSym_32x32_02.xaml";
                        break;
                    case ImagesEnum.BerechtigungenFreigabe_96_24:
                        relPath = "ObmeRia.View.Resources.Images.Icons.96_berechtigungenFreigabe_32x32_24.xaml";
                        break;
                    case ImagesEnum.GruenerHaken1_97:
                        relPath = "ObmeRia.View.Resources.Images.Icons.97_gruenerHaken_32x32_01.xaml";
                        break;
                    case ImagesEnum.GruenerHaken2_97:
                        relPath = "ObmeRia.View.Resources.Images.Icons.97_gruenerHaken_32x32_02.xaml";
                        break;
                    case ImagesEnum.DefiniereBeschreibung_100:
                        // From here on, many icons come in pairs whose second member reads a file
                        // ending in _24. NeueVerbindung_101a and _101b, for example, read
                        // 101_neueVerbindung_32x32 and 101_neueVerbindung_32x32_24.
                        relPath = "ObmeRia.View.Resources.Images.Icons.100_def_beschreibung_32x32_24.xaml";
                        break;
                    case ImagesEnum.NeueVerbindung_101a:
                        relPath = "ObmeRia.View.Resources.Images.Icons.101_neueVerbindung_32x32.xaml";
                        break;
                    case ImagesEnum.NeueVerbindung_101b:
                        relPath = "ObmeRia.View.Resources.Images.Icons.101_neueVerbindung_32x32_24.xaml";
                        break;
                    case ImagesEnum.HotSpoobleNor_103a:
                        relPath = "ObmeRia.View.Resources.Images.Icons.103_hotspot_online_32x32.xaml";
                        break;
                    case ImagesEnum.HotSpoobleNor_103b:
                        relPath = "ObmeRia.View.Resources.Images.Icons.103_hotspot_online_32x32_24.xaml";
                        break;
                    case ImagesEnum.WebSuche_104a:
                        relPath = "ObmeRia.View.Resources.Images.Icons.104_websuche_32x32.xaml";
                        break;
                    case ImagesEnum.WebSuche_104b:
                        relPath = "ObmeRia.View.Resources.Images.Icons.104_websuche_32x32_24.xaml";
                        break;
                    case ImagesEnum.HotSpotUmgebung_105a:
                        relPath = "ObmeRia.View.Resources.Images.Icons.105_hotspot_umgebung_32x32.xaml";
                        break;
                    case ImagesEnum.HotSpotUmgebung_105b:
                        relPath = "ObmeRia.View.Resources.Images.Icons.105_hotspot_umgebung_32x32_24.xaml";
                        break;
                    case ImagesEnum.WlanWPS_106a:
                        relPath = "ObmeRia.View.Resources.Images.Icons.106_wlan_wps_32x32.xaml";
                        break;
                    case ImagesEnum.WlanWPS_106b:
                        relPath = "ObmeRia.View.Resources.Images.Icons.106_wlan_wps_32x32_24.xaml";
                        break;
                    case ImagesEnum.WlanWPS_overlay_106:
                        // WlanWPS_overlay_106 reads a separate overlay file. Layering it over
                        // another image is up to the consumer; the loader returns each as an
                        // independent DrawingImage.
                        relPath = "ObmeRia.View.Resources.Images.Icons.106_wlan_wps_32x32_overlay.xaml";
                        break;
                    case ImagesEnum.HotSpotAktualisieren_107a:
                        relPath = "ObmeRia.View.Resources.Images.Icons.107_hotspot_aktual_32x32.xaml";
                        break;
                    case ImagesEnum.HotSpotAktualisieren_107b:
                        relPath = "ObmeRia.View.Resources.Images.Icons.107_hotspot_aktual_32x32_24.xaml";
                        break;
                    case ImagesEnum.HotSpotTarif_108a:
                        relPath = "ObmeRia.View.Resources.Images.Icons.108_Hotspot_tarif_32x32.xaml";
                        break;
                    case ImagesEnum.HotSpotTarif_108b:
                        relPath = "ObmeRia.View.Resources.Images.Icons.108_Hotspot_tarif_32x32_24.xaml";
                        break;
                    case ImagesEnum.HotSpotTrennen_109:
                        relPath = "ObmeRia.View.Resources.Images.Icons.109_HotSpot_trennen_32x32_01.xaml";
                        break;
                    case ImagesEnum.MediaCenter_111:
                        relPath = "ObmeRia.View.Resources.Images.Icons.111_MediaCenter_32x32_01.xaml";
                        break;
                    case ImagesEnum.Webcam_113:
                        relPath = "ObmeRia.View.Resources.Images.Icons.113_Webcam_32x32_01.xaml";
                        break;
                    case ImagesEnum.MeineDienste_114:
                        relPath = "ObmeRia.View.Resources.Images.Icons.114_Meine_Dienste_32x32_01.xaml";
                        break;
                    case ImagesEnum.FirmwareAktualisieren_115:
                        relPath = "ObmeRia.View.Resources.Images.Icons.115_firmware_aktu_32x32_24.xaml";
                        break;
                    case ImagesEnum.BandwidthTraffic_117a:
                        // BandwidthTraffic_117a and _117b share the 117 prefix with
                        // HilfeSupport_117 but use different stems, kompakt_traffic and
                        // Hilfe_Support, so all three are distinct files.
                        relPath = "ObmeRia.View.Resources.Images.Icons.117_kompakt_traffic_01.xaml";
                        break;
                    case ImagesEnum.BandwidthTraffic_117b:
                        relPath = "ObmeRia.View.Resources.Images.Icons.117_kompakt_traffic_02.xaml";
                        break;
                    case ImagesEnum.HilfeSupport_117:
                        relPath = "ObmeRia.View.Resources.Images.Icons.117_Hilfe_Support_32x32.xaml";
                        break;
                    case ImagesEnum.EasySupport_125:
                        relPath = "ObmeRia.View.Resources.Images.Icons.125_Easy_Support_32x32.xaml";
                        break;
                    case ImagesEnum.WlanChannel_126:
                        relPath = "ObmeRia.View.Resources.Images.Icons.126_WLAN_Kanaele_32x32_01.xaml";
                        break;
                    case ImagesEnum.WlanChannel_126_gray:
                        relPath = "ObmeRia.View.Resources.Images.Icons.126_WLAN_Kanaele_32x32_02.xaml";
                        break;
                    case ImagesEnum.BandbreitenAnalyse_127:
                        relPath = "ObmeRia.View.Resources.Images.Icons.127_Bandbreite_analyse_32x32.xaml";
                        break;
                    case ImagesEnum.StatusCheck_128:
                        relPath = "ObmeRia.View.Resources.Images.Icons.128_Status_pruefen_32x32.xaml";
                        break;
                    // These two Apollo values use the same OM2 resources as OM2_icon_speedstepdown
                    // and OM2_icon_extra_data_alert further down, but each is cached under its own
                    // key.
                    case ImagesEnum.Apollo_speed_down_140:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon_speedstepdown.xaml";
                        break;

                    case ImagesEnum.Apollo_warning_generic_141:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon_extra_data_alert.xaml";
                        break;
                    case ImagesEnum.Repeater_w100_130:
                        // Repeater_w100_130 sits out of numeric order among its neighbours.
                        // Position within the switch has no effect, because C# selects the case by
                        // value. Two labels with the same constant value, however, would not
                        // compile.
                        relPath = "ObmeRia.View.Resources.Images.Icons.130_W100Repeater.xaml";
                        break;
                    case ImagesEnum.Status_media_200:
                        relPath = "ObmeRia.View.Resources.Images.Icons.200_Status_media_32x32.xaml";
                        break;
                    case ImagesEnum.Status_inactive_200:
                        relPath = "ObmeRia.View.Resources.Images.Icons.200_Status_inactiv_32x32.xaml";
                        break;
                    case ImagesEnum.Status_unknown_200:
                        relPath = "ObmeRia.View.Resources.Images.Icons.200_Status_unknown_32x32.xaml";
                        break;
                    case ImagesEnum.Status_webIF_200:
                        relPath = "ObmeRia.View.Resources.Images.Icons.200_Status_webIF_32x32.xaml";
                        break;
                    case ImagesEnum.Status_ok_200:
                        // The _ok and _settings status values read overlay files. Like
                        // WlanWPS_overlay_106, each is a standalone image in the cache.
                        relPath = "ObmeRia.View.Resources.Images.Icons.200_Status_ok_overlay_32x32.xaml";
                        break;
                    case ImagesEnum.Status_settings_200:
                        relPath = "ObmeRia.View.Resources.Images.Icons.200_Status_settings_overlay_32x32.xaml";
                        break;
                    case ImagesEnum.WebInterface_201:
                        relPath = "ObmeRia.View.Resources.Images.Icons.201_webIF_32x32_24.xaml";
                        break;
                    case ImagesEnum.PowerLan_301:
                        relPath = "ObmeRia.View.Resources.Images.Icons.301_PowerLan_32x32.xaml";
                        break;
                    case ImagesEnum.HiddenFunctions_400:
                        relPath = "ObmeRia.View.Resources.Images.Icons.400_Hidden_Functions.xaml";
                        break;

                    // ####################### OM
                    case ImagesEnum.OM_layer_dark:
                        // OM file names use hyphens, for example layer-dark.xaml. Hyphens are kept
                        // in the manifest resource name, so the string must contain them exactly
                        // as they appear in the file name.
                        relPath = "ObmeRia.View.Resources.Images.OM.layer-dark.xaml";
                        break;
                    case ImagesEnum.OM_om_logo:
                        relPath = "ObmeRia.View.Resources.Images.OM.om-logo.xaml";
                        break;
                    case ImagesEnum.OM_t_logo:
                        relPath = "ObmeRia.View.Resources.Images.OM.t-logo.xaml";
                        break;
                    case ImagesEnum.OM_graphic_small_globe:
                        relPath = "ObmeRia.View.Resources.Images.OM.graphic-small-globe.xaml";
                        break;
                    case ImagesEnum.OM_icon_header_home:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-header-home.xaml";
                        break;
                    case ImagesEnum.OM_HomeTalk:
                        // This name ends in .png, so LoadDrawingImageFromEmbeddedResource takes
                        // its bitmap branch instead of XamlReader. The caller still receives a
                        // frozen DrawingImage, one that holds a single ImageDrawing sized to the
                        // bitmap.
                        relPath = "ObmeRia.View.Resources.Images.OM.hometalk.png";
                        break;
                    case ImagesEnum.OM_MenuIcon:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-menu.xaml";
                        break;
                    case ImagesEnum.OM_graphic_small_phone:
                        relPath = "ObmeRia.View.Resources.Images.OM.graphic-small-phone.xaml";
                        break;
                    case ImagesEnum.OM_header_bar_offline:
                        relPath = "ObmeRia.View.Resources.Images.OM.header-bar-offline.xaml";
                        break;
                    case ImagesEnum.OM_header_bar_online:
                        relPath = "ObmeRia.View.Resources.Images.OM.header-bar-online.xaml";
                        break;
                    case ImagesEnum.OM_icon_header_offline:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-header-offline.xaml";
                        break;
                    case ImagesEnum.OM_icon_header_online:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-header-online.xaml";
                        break;
                    case ImagesEnum.OM_heading_underline:
                        relPath = "ObmeRia.View.Resources.Images.OM.heading-underline.xaml";
                        break;
                    case ImagesEnum.OM_client_background:
                        relPath = "ObmeRia.View.Resources.Images.OM.client-background.xaml";
                        break;
                    case ImagesEnum.OM_graphic_loader_disc:
                        relPath = "ObmeRia.View.Resources.Images.OM.graphic-loader-disc.xaml";
                        break;
                    case ImagesEnum.OM_graphic_loader_disc_white:
                        relPath = "ObmeRia.View.Resources.Images.OM.graphic-loader-disc-white.xaml";
                        break;
                    case ImagesEnum.OM_graphic_success:
                        relPath = "ObmeRia.View.Resources.Images.OM.graphic-success.xaml";
                        break;
                    case ImagesEnum.OM_icon_information:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-information.xaml";
                        break;
                    case ImagesEnum.OM_icon_information_onFocus:
                        // The available, onFocus and takingInput suffixes in this block name
                        // separate files, one for each visual state. Changing state in a view
                        // means requesting another enum value, and each of those values is cached
                        // once.
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-information-onFocus.xaml";
                        break;
                    case ImagesEnum.OM_icon_notification_available:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-notification-available.xaml";
                        break;
                    case ImagesEnum.OM_icon_notification_unavailable:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-notification-unavailable.xaml";
                        break;
                    case ImagesEnum.OM_wlanlist_border_bottom:
                        relPath = "ObmeRia.View.Resources.Images.OM.wlanlist-border-bottom.xaml";
                        break;
                    case ImagesEnum.OM_wlanlist_frame:
                        relPath = "ObmeRia.View.Resources.Images.OM.wlanlist-frame.xaml";
                        break;
                    case ImagesEnum.OM_wlanlist_icon_available:
                        relPath = "ObmeRia.View.Resources.Images.OM.wlanlist-icon-available.xaml";
                        break;
                    case ImagesEnum.OM_wlanlist_icon_delete_onFocus:
                        relPath = "ObmeRia.View.Resources.Images.OM.wlanlist-icon-delete-onFocus.xaml";
                        break;
                    case ImagesEnum.OM_wlanlist_icon_delete:
                        relPath = "ObmeRia.View.Resources.Images.OM.wlanlist-icon-delete.xaml";
                        break;
                    case ImagesEnum.OM_wlanlist_icon_delete_takingInput:
                        relPath = "ObmeRia.View.Resources.Images.OM.wlanlist-icon-delete-takingInput.xaml";
                        break;
                    case ImagesEnum.OM_wlanlist_icon_edit_onFocus:
                        relPath = "ObmeRia.View.Resources.Images.OM.wlanlist-icon-edit-onFocus.xaml";
                        break;
                    case ImagesEnum.OM_wlanlist_icon_edit_takingInput:
                        relPath = "ObmeRia.View.Resources.Images.OM.wlanlist-icon-edit-takingInput.xaml";
                        break;
                    case ImagesEnum.OM_wlanlist_icon_edit:
                        relPath = "ObmeRia.View.Resources.Images.OM.wlanlist-icon-edit.xaml";
                        break;
                    case ImagesEnum.OM_wlanlist_icon_secured:
                        relPath = "ObmeRia.View.Resources.Images.OM.wlanlist-icon-secured.xaml";
                        break;
                    case ImagesEnum.OM_wlanlist_item_hover_background:
                        relPath = "ObmeRia.View.Resources.Images.OM.wlanlist-item-hover-background.xaml";
                        break;
                    case ImagesEnum.OM_wlanlist_scrollbar_background:
                        relPath = "ObmeRia.View.Resources.Images.OM.wlanlist-scrollbar-background.xaml";
                        break;
                    case ImagesEnum.OM_wlanlist_scrollbar_onFocus:
                        relPath = "ObmeRia.View.Resources.Images.OM.wlanlist-scrollbar-onFocus.xaml";
                        break;
                    case ImagesEnum.OM_wlanlist_scrollbar:
                        relPath = "ObmeRia.View.Resources.Images.OM.wlanlist-scrollbar.xaml";
                        break;
                    case ImagesEnum.OM_wlanlist_icon_active:
                        relPath = "ObmeRia.View.Resources.Images.OM.wlanlist-icon-active.xaml";
                        break;
                    case ImagesEnum.OM_wlanlist_icon_active_1:
                        // The numbered _1 to _4 sequences here are four separate resources. A view
                        // that cycles through them triggers four loads on first use and only
                        // dictionary hits after that.
                        relPath = "ObmeRia.View.Resources.Images.OM.wlanlist-icon-active-1.xaml";
                        break;
                    case ImagesEnum.OM_wlanlist_icon_active_2:
                        relPath = "ObmeRia.View.Resources.Images.OM.wlanlist-icon-active-2.xaml";
                        break;
                    case ImagesEnum.OM_wlanlist_icon_active_3:
                        relPath = "ObmeRia.View.Resources.Images.OM.wlanlist-icon-active-3.xaml";
                        break;
                    case ImagesEnum.OM_wlanlist_icon_active_4:
                        relPath = "ObmeRia.View.Resources.Images.OM.wlanlist-icon-active-4.xaml";
                        break;
                    case ImagesEnum.OM_icon_wifi_active:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-wifi-active.xaml";
                        break;
                    case ImagesEnum.OM_icon_wifi_active_1:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-wifi-active-1.xaml";
                        break;
                    case ImagesEnum.OM_icon_wifi_active_2:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-wifi-active-2.xaml";
                        break;
                    case ImagesEnum.OM_icon_wifi_active_3:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-wifi-active-3.xaml";
                        break;
                    case ImagesEnum.OM_icon_wifi_active_4:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-wifi-active-4.xaml";
                        break;
                    case ImagesEnum.OM_icon_wifi_available:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-wifi-available.xaml";
                        break;
                    case ImagesEnum.OM_icon_wifi_available_1:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-wifi-available-1.xaml";
                        break;
                    case ImagesEnum.OM_icon_wifi_available_2:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-wifi-available-2.xaml";
                        break;
                    case ImagesEnum.OM_icon_wifi_available_3:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-wifi-available-3.xaml";
                        break;
                    case ImagesEnum.OM_icon_wifi_available_4:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-wifi-available-4.xaml";
                        break;
                    case ImagesEnum.OM_icon_wifi_error:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-wifi-error.xaml";
                        break;
                    case ImagesEnum.OM_icon_wifi_not_available:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-wifi-not-available.xaml";
                        break;
                    case ImagesEnum.OM_icon_wifi_online_1:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-wifi-online-1.xaml";
                        break;
                    case ImagesEnum.OM_icon_wifi_online_2:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-wifi-online-2.xaml";
                        break;
                    case ImagesEnum.OM_icon_wifi_online_3:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-wifi-online-3.xaml";
                        break;
                    case ImagesEnum.OM_icon_wifi_online_4:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-wifi-online-4.xaml";
                        break;
                    case ImagesEnum.OM_icon_hotspot_available:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-hotspot-available.xaml";
                        break;
                    case ImagesEnum.OM_icon_hotspot_error:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-hotspot-error.xaml";
                        break;
                    case ImagesEnum.OM_icon_hotspot_not_available:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-hotspot-not-available.xaml";
                        break;
                    case ImagesEnum.OM_icon_hotspot_online_1:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-hotspooblenor-1.xaml";
                        break;
                    case ImagesEnum.OM_icon_hotspot_online_2:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-hotspooblenor-2.xaml";
                        break;
                    case ImagesEnum.OM_icon_hotspot_online_3:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-hotspooblenor-3.xaml";
                        break;
                    case ImagesEnum.OM_icon_hotspot_online_4:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-hotspooblenor-4.xaml";
                        break;
                    case ImagesEnum.OM_icon_hotspot_active_1:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-hotspot-active-1.xaml";
                        break;
                    case ImagesEnum.OM_icon_hotspot_active_2:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-hotspot-active-2.xaml";
                        break;
                    case ImagesEnum.OM_icon_hotspot_active_3:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-hotspot-active-3.xaml";
                        break;
                    case ImagesEnum.OM_icon_hotspot_active_4:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-hotspot-active-4.xaml";
                        break;
                    case ImagesEnum.OM_icon_hotspot_available_1:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-hotspot-available-1.xaml";
                        break;
                    case ImagesEnum.OM_icon_hotspot_available_2:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-hotspot-available-2.xaml";
                        break;
                    case ImagesEnum.OM_icon_hotspot_available_3:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-hotspot-available-3.xaml";
                        break;
                    case ImagesEnum.OM_icon_hotspot_available_4:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-hotspot-available-4.xaml";
                        break;
                    case ImagesEnum.OM_profilelist_frame:
                        relPath = "ObmeRia.View.Resources.Images.OM.profilelist-frame.xaml";
                        break;
                    case ImagesEnum.OM_select_available:
                        relPath = "ObmeRia.View.Resources.Images.OM.select-available.xaml";
                        break;
                    case ImagesEnum.OM_select_onFocus:
                        relPath = "ObmeRia.View.Resources.Images.OM.select-onFocus.xaml";
                        break;
                    case ImagesEnum.OM_select_takingInput:
                        relPath = "ObmeRia.View.Resources.Images.OM.select-takingInput.xaml";
                        break;
                    case ImagesEnum.OM_tooltip_left_background:
                        relPath = "ObmeRia.View.Resources.Images.OM.tooltip-left-background.xaml";
                        break;
                    case ImagesEnum.OM_tooltip_right_background:
                        relPath = "ObmeRia.View.Resources.Images.OM.tooltip-right-background.xaml";
                        break;
                    case ImagesEnum.OM_checkbox_available:
                        relPath = "ObmeRia.View.Resources.Images.OM.checkbox-available.xaml";
                        break;
                    case ImagesEnum.OM_checkbox_checkmark:
                        relPath = "ObmeRia.View.Resources.Images.OM.checkbox-checkmark.xaml";
                        break;
                    case ImagesEnum.OM_checkbox_onFocus:
                        relPath = "ObmeRia.View.Resources.Images.OM.checkbox-onFocus.xaml";
                        break;
                    case ImagesEnum.OM_checkbox_takingInput:
                        relPath = "ObmeRia.View.Resources.Images.OM.checkbox-takingInput.xaml";
                        break;
                    case ImagesEnum.OM_input_field:
                        relPath = "ObmeRia.View.Resources.Images.OM.input-field.xaml";
                        break;
                    case ImagesEnum.OM_icon_back_arrow:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-back-arrow.xaml";
                        break;
                    case ImagesEnum.OM_icon_close_onFocus:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-close-onFocus.xaml";
                        break;
                    case ImagesEnum.OM_icon_close_takingInput:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-close-takingInput.xaml";
                        break;
                    case ImagesEnum.OM_icon_close:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-close.xaml";
                        break;
                    case ImagesEnum.OM_icon_selector_arrow:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-selector-arrow.xaml";
                        break;
                    case ImagesEnum.OM_button_white_regular_available:
                        relPath = "ObmeRia.View.Resources.Images.OM.button-white-regular-available.xaml";
                        break;
                    case ImagesEnum.OM_button_white_regular_onFocus:
                        relPath = "ObmeRia.View.Resources.Images.OM.button-white-regular-onFocus.xaml";
                        break;
                    case ImagesEnum.OM_button_white_regular_takingInput:
                        relPath = "ObmeRia.View.Resources.Images.OM.button-white-regular-takingInput.xaml";
                        break;
                    case ImagesEnum.OM_button_white_regular_unavailable:
                        relPath = "ObmeRia.View.Resources.Images.OM.button-white-regular-unavailable.xaml";
                        break;
                    case ImagesEnum.OM_button_regular_available:
                        relPath = "ObmeRia.View.Resources.Images.OM.button-regular-available.xaml";
                        break;
                    case ImagesEnum.OM_button_regular_onFocus:
                        relPath = "ObmeRia.View.Resources.Images.OM.button-regular-onFocus.xaml";
                        break;
                    case ImagesEnum.OM_button_regular_takingInput:
                        relPath = "ObmeRia.View.Resources.Images.OM.button-regular-takingInput.xaml";
                        break;
                    case ImagesEnum.OM_button_wide_available:
                        relPath = "ObmeRia.View.Resources.Images.OM.button-wide-available.xaml";
                        break;
                    case ImagesEnum.OM_button_wide_onFocus:
                        relPath = "ObmeRia.View.Resources.Images.OM.button-wide-onFocus.xaml";
                        break;
                    case ImagesEnum.OM_button_wide_takingInput:
                        relPath = "ObmeRia.View.Resources.Images.OM.button-wide-takingInput.xaml";
                        break;
                    case ImagesEnum.OM_button_wide_unavailable:
                        relPath = "ObmeRia.View.Resources.Images.OM.button-wide-unavailable.xaml";
                        break;
                    case ImagesEnum.OM_diagnose_selector_border_top:
                        relPath = "ObmeRia.View.Resources.Images.OM.diagnose-selector-border-top.xaml";
                        break;
                    case ImagesEnum.OM_diagnose_selector_list_item_available:
                        relPath = "ObmeRia.View.Resources.Images.OM.diagnose-selector-list-item-available.xaml";
                        break;
                    case ImagesEnum.OM_diagnose_selector_list_item_onFocus:
                        relPath = "ObmeRia.View.Resources.Images.OM.diagnose-selector-list-item-onFocus.xaml";
                        break;
                    case ImagesEnum.OM_diagnose_selector_list_item_takingInput:
                        relPath = "ObmeRia.View.Resources.Images.OM.diagnose-selector-list-item-takingInput.xaml";
                        break;
                    case ImagesEnum.OM_icon_lan_error:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-lan-error.xaml";
                        break;
                    case ImagesEnum.OM_icon_lan_online:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-lan-active.xaml";
                        break;
                    case ImagesEnum.OM_icon_lan_availabler:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-lan-available.xaml";
                        break;
                    case ImagesEnum.OM_icon_lan_not_available:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-lan-not-available.xaml";
                        break;
                    case ImagesEnum.OM_icon_lan_conn_not_available:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-conn-lan-not-available.xaml";
                        break;
                    case ImagesEnum.OM_top_nav_active_tab:
                        relPath = "ObmeRia.View.Resources.Images.OM.top-nav-active-tab.xaml";
                        break;
                    case ImagesEnum.OM_top_nav_background:
                        relPath = "ObmeRia.View.Resources.Images.OM.top-nav-background.xaml";
                        break;
                    case ImagesEnum.OM_top_nav_background_no_border:
                        relPath = "ObmeRia.View.Resources.Images.OM.top-nav-background-no-border.xaml";
                        break;
                    case ImagesEnum.OM_icon_mobile_data_available:
                        // The mobile_data value names here read icon-mobilfunk files. The online
                        // set further down runs from _1 to _5, one step more than the four-step
                        // sets above, and each number is its own case.
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-mobilfunk-available.xaml";
                        break;
                    case ImagesEnum.OM_icon_mobile_data_error:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-mobilfunk-error.xaml";
                        break;
                    case ImagesEnum.OM_icon_mobile_data_not_available:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-mobilfunk-not-available.xaml";
                        break;
                    case ImagesEnum.OM_icon_mobilfunk_active:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-mobilfunk-active.xaml";
                        break;
                    case ImagesEnum.OM_icon_mobilfunk_active_1:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-mobilfunk-active-1.xaml";
                        break;
                    case ImagesEnum.OM_icon_mobilfunk_active_2:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-mobilfunk-active-2.xaml";
                        break;
                    case ImagesEnum.OM_icon_mobilfunk_active_3:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-mobilfunk-active-3.xaml";
                        break;
                    case ImagesEnum.OM_icon_mobilfunk_active_4:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-mobilfunk-active-4.xaml";
                        break;
                    case ImagesEnum.OM_icon_mobilfunk_available_1:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-mobilfunk-available-1.xaml";
                        break;
                    case ImagesEnum.OM_icon_mobilfunk_available_2:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-mobilfunk-available-2.xaml";
                        break;
                    case ImagesEnum.OM_icon_mobilfunk_available_3:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-mobilfunk-available-3.xaml";
                        break;
                    case ImagesEnum.OM_icon_mobilfunk_available_4:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-mobilfunk-available-4.xaml";
                        break;
                    case ImagesEnum.OM_icon_mobile_data_online_1:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-mobile-data-online-1.xaml";
                        break;
                    case ImagesEnum.OM_icon_mobile_data_online_2:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-mobile-data-online-2.xaml";
                        break;
                    case ImagesEnum.OM_icon_mobile_data_online_3:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-mobile-data-online-3.xaml";
                        break;
                    case ImagesEnum.OM_icon_mobile_data_online_4:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-mobile-data-online-4.xaml";
                        break;
                    case ImagesEnum.OM_icon_mobile_data_online_5:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-mobile-data-online-5.xaml";
                        break;
                    case ImagesEnum.OM_icon_warning_small:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-warning-small.xaml";
                        break;
                    case ImagesEnum.OM_placeholder:
                        relPath = "ObmeRia.View.Resources.Images.OM.placeholder.xaml";
                        break;
                    // Same resource as OM_top_nav_background above; the two keys are cached
                    // separately.
                    case ImagesEnum.OM_top_navigation_background:
                        relPath = "ObmeRia.View.Resources.Images.OM.top-nav-background.xaml";
                        break;
                    case ImagesEnum.OM_Mail:
                        // A second png in the OM folder. Its decoded pixels stay in memory for as
                        // long as the cache holds the image, which in this class is the life of
                        // the process.
                        relPath = "ObmeRia.View.Resources.Images.OM.e-mail.png";
                        break;
                    case ImagesEnum.OM_MediaCenter:
                        relPath = "ObmeRia.View.Resources.Images.OM.mailcloud.png";
                        break;
                    case ImagesEnum.OM_Connection_selected_1:
                        relPath = "ObmeRia.View.Resources.Images.OM.connection-selected-1.xaml";
                        break;
                    case ImagesEnum.OM_Connection_selected_2:
                        relPath = "ObmeRia.View.Resources.Images.OM.connection-selected-2.xaml";
                        break;
                    case ImagesEnum.OM_Connection_selected_3:
                        relPath = "ObmeRia.View.Resources.Images.OM.connection-selected-3.xaml";
                        break;

                    // ###################### OM2

                    case ImagesEnum.OM2_cd_rom_graphical:
                        // OM2 names mix underscores and hyphens, as in cd-rom_graphical.xaml. Both
                        // characters are kept in the manifest name and must appear exactly as
                        // written here.
                        relPath = "ObmeRia.View.Resources.Images.OM2.cd-rom_graphical.xaml";
                        break;
                    case ImagesEnum.OM2_download_graphical:
                        relPath = "ObmeRia.View.Resources.Images.OM2.download_graphical.xaml";
                        break;
                    case ImagesEnum.OM2_slider:
                        relPath = "ObmeRia.View.Resources.Images.OM2.slider.xaml";
                        break;
                    case ImagesEnum.OM2_spinner:
                        relPath = "ObmeRia.View.Resources.Images.OM2.spinner.xaml";
                        break;
                    case ImagesEnum.OM2_cd_rom_unkown:
                        relPath = "ObmeRia.View.Resources.Images.OM2.cd_rom_unkown.xaml";
                        break;
                    case ImagesEnum.OM2_confirm_outline:
                        relPath = "ObmeRia.View.Resources.Images.OM2.confirm_outline.xaml";
                        break;
                    case ImagesEnum.OM2_easysupport_inactive:
                        relPath = "ObmeRia.View.Resources.Images.OM2.easysupport_inactive.xaml";
                        break;
                    case ImagesEnum.OM2_lan:
                        relPath = "ObmeRia.View.Resources.Images.OM2.lan.xaml";
                        break;
                    case ImagesEnum.OM2_login_graphical:
                        relPath = "ObmeRia.View.Resources.Images.OM2.login_graphical.xaml";
                        break;
                    case ImagesEnum.OM2_manual:
                        relPath = "ObmeRia.View.Resources.Images.OM2.manual.xaml";
                        break;
                    case ImagesEnum.OM2_privacy:
                        relPath = "ObmeRia.View.Resources.Images.OM2.privacy.xaml";
                        break;
                    case ImagesEnum.OM2_qr_no_wifi:
                        relPath = "ObmeRia.View.Resources.Images.OM2.qr_no_wifi.xaml";
                        break;
                    case ImagesEnum.OM2_router_graphical:
                        relPath = "ObmeRia.View.Resources.Images.OM2.router_graphical.xaml";
                        break;
                    case ImagesEnum.OM2_wlan_connection_graphical_graphical:
                        relPath = "ObmeRia.View.Resources.Images.OM2.wlan-connection_graphical_graphical.xaml";
                        break;
                    case ImagesEnum.OM2_arrow_systray:
                        relPath = "ObmeRia.View.Resources.Images.OM2.arrow_systray.xaml";
                        break;
                    case ImagesEnum.OM2_arrow_systray_down:
                        relPath = "ObmeRia.View.Resources.Images.OM2.arrow_systray_down.xaml";
                        break;
                    case ImagesEnum.OM2_arrow_systray_toLeft:
                        relPath = "ObmeRia.View.Resources.Images.OM2.arrow_systray_toLeft.xaml";
                        break;
                    case ImagesEnum.OM2_arrow_systray_top:
                        relPath = "ObmeRia.View.Resources.Images.OM2.arrow_systray_top.xaml";
                        break;
                    case ImagesEnum.OM2_arrow_systray_toRight:
                        relPath = "ObmeRia.View.Resources.Images.OM2.arrow_systray_toRight.xaml";
                        break;
                    case ImagesEnum.OM2_icon_wifi_available_locked_4_magenta:
                        // OM2_icon_wifi_available_locked_4 has another colour variant here, apart
                        // from the white and plain variants further down. All three are distinct
                        // keys with distinct files.
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-wifi-available-locked-4_magenta.xaml";
                        break;
                    case ImagesEnum.OM2_icon_wifi_connected_magenta:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-wifi-connected-magenta.xaml";
                        break;
                    case ImagesEnum.OM2_icon_wifi_connected_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-wifi-connected-white.xaml";
                        break;
                    case ImagesEnum.OM2_icon_saftyfrist:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon_saftyfrist.xaml";
                        break;
                    case ImagesEnum.OM2_icon_settings:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon_settings.xaml";
                        break;
                    case ImagesEnum.OM2_illu_recheck_DSL_cabling:
                        relPath = "ObmeRia.View.Resources.Images.OM2.illu_recheck_DSL-cabling.xaml";
                        break;
                    case ImagesEnum.OM2_back_button_available:
                        relPath = "ObmeRia.View.Resources.Images.OM2.back-button-available.xaml";
                        break;
                    case ImagesEnum.OM2_back_button_onFocus:
                        relPath = "ObmeRia.View.Resources.Images.OM2.back-button-onFocus.xaml";
                        break;
                    case ImagesEnum.OM2_back_button_takingInput:
                        relPath = "ObmeRia.View.Resources.Images.OM2.back-button-takingInput.xaml";
                        break;
                    case ImagesEnum.OM2_button_gray_outline_m_available:
                        // The button-gray-outline-m file set has four states: available, onFocus,
                        // takingInput and unavailable. The three button sizes named l, m and small
                        // below repeat the same four, which gives sixteen cases in this block,
                        // each its own resource and cache entry.
                        relPath = "ObmeRia.View.Resources.Images.OM2.button-gray-outline-m-available.xaml";
                        break;
                    case ImagesEnum.OM2_button_gray_outline_m_onFocus:
                        relPath = "ObmeRia.View.Resources.Images.OM2.button-gray-outline-m-onFocus.xaml";
                        break;
                    case ImagesEnum.OM2_button_gray_outline_m_takingInput:
                        relPath = "ObmeRia.View.Resources.Images.OM2.button-gray-outline-m-takingInput.xaml";
                        break;
                    case ImagesEnum.OM2_button_gray_outline_m_unavailable:
                        relPath = "ObmeRia.View.Resources.Images.OM2.button-gray-outline-m-unavailable.xaml";
                        break;
                    case ImagesEnum.OM2_button_magenta_l_available:
                        relPath = "ObmeRia.View.Resources.Images.OM2.button-magenta-l-available.xaml";
                        break;
                    case ImagesEnum.OM2_button_magenta_l_onFocus:
                        relPath = "ObmeRia.View.Resources.Images.OM2.button-magenta-l-onFocus.xaml";
                        break;
                    case ImagesEnum.OM2_button_magenta_l_takingInput:
                        relPath = "ObmeRia.View.Resources.Images.OM2.button-magenta-l-takingInput.xaml";
                        break;
                    case ImagesEnum.OM2_button_magenta_l_unavailable:
                        relPath = "ObmeRia.View.Resources.Images.OM2.button-magenta-l-unavailable.xaml";
                        break;
                    case ImagesEnum.OM2_button_magenta_m_available:
                        relPath = "ObmeRia.View.Resources.Images.OM2.button-magenta-m-available.xaml";
                        break;
                    case ImagesEnum.OM2_button_magenta_m_onFocus:
                        relPath = "ObmeRia.View.Resources.Images.OM2.button-magenta-m-onFocus.xaml";
                        break;
                    case ImagesEnum.OM2_button_magenta_m_takingInput:
                        relPath = "ObmeRia.View.Resources.Images.OM2.button-magenta-m-takingInput.xaml";
                        break;
                    case ImagesEnum.OM2_button_magenta_m_unavailable:
                        relPath = "ObmeRia.View.Resources.Images.OM2.button-magenta-m-unavailable.xaml";
                        break;
                    case ImagesEnum.OM2_button_magenta_small_available:
                        relPath = "ObmeRia.View.Resources.Images.OM2.button-magenta-small-available.xaml";
                        break;
                    case ImagesEnum.OM2_button_magenta_small_onFocus:
                        relPath = "ObmeRia.View.Resources.Images.OM2.button-magenta-small-onFocus.xaml";
                        break;
                    case ImagesEnum.OM2_button_magenta_small_takingInput:
                        relPath = "ObmeRia.View.Resources.Images.OM2.button-magenta-small-takingInput.xaml";
                        break;
                    case ImagesEnum.OM2_button_magenta_small_unavailable:
                        relPath = "ObmeRia.View.Resources.Images.OM2.button-magenta-small-unavailable.xaml";
                        break;
                    case ImagesEnum.OM2_button_retry_available:
                        relPath = "ObmeRia.View.Resources.Images.OM2.button-retry-available.xaml";
                        break;
                    case ImagesEnum.OM2_button_retry_onFocus:
                        relPath = "ObmeRia.View.Resources.Images.OM2.button-retry-onFocus.xaml";
                        break;
                    case ImagesEnum.OM2_button_retry_onFocus_new:
                        // The _new files exist alongside the ones without the suffix.
                        // OM2_checkbox_available and OM2_checkbox_available_new, for example, read
                        // checkbox-available.xaml and checkbox-available_new.xaml, and both stay
                        // reachable.
                        relPath = "ObmeRia.View.Resources.Images.OM2.button-retry-onFocus_new.xaml";
                        break;
                    case ImagesEnum.OM2_checkbox_available_new:
                        relPath = "ObmeRia.View.Resources.Images.OM2.checkbox-available_new.xaml";
                        break;
                    case ImagesEnum.OM2_checkbox_onFocus_new:
                        relPath = "ObmeRia.View.Resources.Images.OM2.checkbox-onFocus_new.xaml";
                        break;
                    case ImagesEnum.OM2_checkbox_unavailable:
                        relPath = "ObmeRia.View.Resources.Images.OM2.checkbox-unavailable.xaml";
                        break;
                    case ImagesEnum.OM2_icon_menu_back_available:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-menu-back-available.xaml";
                        break;
                    case ImagesEnum.OM2_icon_menu_back_onFocus:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-menu-back-onFocus.xaml";
                        break;
                    case ImagesEnum.OM2_icon_menu_info_onFocus_available_new:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-menu-info-onFocus-available_new.xaml";
                        break;
                    case ImagesEnum.OM2_icon_menu_info_unavailable_new:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-menu-info-unavailable_new.xaml";
                        break;
                    case ImagesEnum.OM2_icon_Manual_graphical_content:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon_Manual_graphical_content.xaml";
                        break;
                    case ImagesEnum.OM2_icon_Manual_graphical_kachel:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon_Manual_graphical_kachel.xaml";
                        break;
                    case ImagesEnum.OM2_icon_settings_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon_settings_white.xaml";
                        break;
                    case ImagesEnum.OM2_spinner_update_new:
                        relPath = "ObmeRia.View.Resources.Images.OM2.spinner_update_new.xaml";
                        break;
                    case ImagesEnum.OM2_button_retry_spinning:
                        relPath = "ObmeRia.View.Resources.Images.OM2.button-retry-spinning.xaml";
                        break;
                    case ImagesEnum.OM2_button_retry_takingInput:
                        relPath = "ObmeRia.View.Resources.Images.OM2.button-retry-takingInput.xaml";
                        break;
                    case ImagesEnum.OM2_checkbox_available:
                        relPath = "ObmeRia.View.Resources.Images.OM2.checkbox-available.xaml";
                        break;
                    case ImagesEnum.OM2_checkbox_checkmark:
                        relPath = "ObmeRia.View.Resources.Images.OM2.checkbox-checkmark.xaml";
                        break;
                    case ImagesEnum.OM2_checkbox_onFocus:
                        relPath = "ObmeRia.View.Resources.Images.OM2.checkbox-onFocus.xaml";
                        break;
                    case ImagesEnum.OM2_checkbox_takingInput:
                        relPath = "ObmeRia.View.Resources.Images.OM2.checkbox-takingInput.xaml";
                        break;
                    case ImagesEnum.OM2_customer_service:
                        relPath = "ObmeRia.View.Resources.Images.OM2.customer-service.xaml";
                        break;
                    case ImagesEnum.OM2_icon_arrow_right_full_available:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-arrow-right-full-available.xaml";
                        break;
                    case ImagesEnum.OM2_icon_arrow_right_full_onFocus:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-arrow-right-full-onFocus.xaml";
                        break;
                    case ImagesEnum.OM2_icon_arrow_right_full_taking_input:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-arrow-right-full-taking-input.xaml";
                        break;
                    case ImagesEnum.OM2_icon_arrow_right_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-arrow-right-white.xaml";
                        break;
                    case ImagesEnum.OM2_icon_arrow_right_mag:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-arrow-right-mag.xaml";
                        break;
                    case ImagesEnum.OM2_icon_arrow_right:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-arrow-right.xaml";
                        break;
                    case ImagesEnum.OM2_icon_close_available:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-close-available.xaml";
                        break;
                    case ImagesEnum.OM2_icon_close_onFocus:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-close-onFocus.xaml";
                        break;
                    case ImagesEnum.OM2_icon_close_takingInput:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-close-takingInput.xaml";
                        break;
                    case ImagesEnum.OM2_icon_entertain_tv_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-entertain-tv-white.xaml";
                        break;
                    case ImagesEnum.OM2_icon_entertain_tv:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-entertain-tv.xaml";
                        break;
                    case ImagesEnum.OM2_icon_festnetz_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-festnetz-white.xaml";
                        break;
                    case ImagesEnum.OM2_icon_festnetz:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-festnetz.xaml";
                        break;
                    case ImagesEnum.OM2_icon_firmware_ok:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-firmware-ok.xaml";
                        break;
                    case ImagesEnum.OM2_icon_firmware_update_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-firmware-update-white.xaml";
                        break;
                    case ImagesEnum.OM2_icon_firmware_update:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-firmware-update.xaml";
                        break;
                    case ImagesEnum.OM2_icon_flight_mode_status:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-flight-mode-status.xaml";
                        break;
                    case ImagesEnum.OM2_icon_eurodatentarif:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon_eurodatentarif.xaml";
                        break;
                    case ImagesEnum.OM2_icon_extra_data_alert:
                        // Requesting this value after Apollo_warning_generic_141 parses the same
                        // resource a second time, because the cache is keyed by enum value and not
                        // by resource name. The two results are therefore different objects with
                        // identical content.
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon_extra_data_alert.xaml";
                        break;
                    case ImagesEnum.OM2_icon_speedstepdown:
                        // The same holds here in relation to Apollo_speed_down_140: one resource,
                        // two keys, two parses and two frozen instances.
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon_speedstepdown.xaml";
                        break;
                    case ImagesEnum.OM2_icon_help_videos_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-help-videos-white.xaml";
                        break;
                    case ImagesEnum.OM2_icon_help_videos:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-help-videos.xaml";
                        break;
                    case ImagesEnum.OM2_icon_hotspot_finder_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-hotspot-finder-white.xaml";
                        break;
                    case ImagesEnum.OM2_icon_hotspot_finder:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-hotspot-finder.xaml";
                        break;
                    case ImagesEnum.OM2_icon_hotspot_portal_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-hotspot-portal-white.xaml";
                        break;
                    case ImagesEnum.OM2_icon_hotspot_portal:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-hotspot-portal.xaml";
                        break;
                    case ImagesEnum.OM2_icon_instructions_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-instructions-white.xaml";
                        break;
                    case ImagesEnum.OM2_icon_instructions:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-instructions.xaml";
                        break;
                    case ImagesEnum.OM2_icon_menu_available:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-menu-available.xaml";
                        break;
                    case ImagesEnum.OM2_icon_menu_close_available:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-menu-close-available.xaml";
                        break;
                    case ImagesEnum.OM2_icon_menu_close_onFocus:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-menu-close-onFocus.xaml";
                        break;
                    case ImagesEnum.OM2_icon_menu_close_unavailable:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-menu-close-unavailable.xaml";
                        break;
                    case ImagesEnum.OM2_icon_menu_onFocus:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-menu-onFocus.xaml";
                        break;
                    case ImagesEnum.OM2_Hautptmenue_Sicherheit:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Hautptmenue_Sicherheit.xaml";
                        break;
                    case ImagesEnum.OM2_icon_menu_settings_available:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-menu-settings-available.xaml";
                        break;
                    case ImagesEnum.OM2_icon_menu_settings_onFocus:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-menu-settings-onFocus.xaml";
                        break;
                    case ImagesEnum.OM2_icon_menu_settings_unavailable:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-menu-settings-unavailable.xaml";
                        break;
                    case ImagesEnum.OM2_icon_menu_speedport_available:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-menu-speedport-available.xaml";
                        break;
                    case ImagesEnum.OM2_icon_menu_speedport_onFocus:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-menu-speedport-onFocus.xaml";
                        break;
                    case ImagesEnum.OM2_icon_menu_speedport_unavailable:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-menu-speedport-unavailable.xaml";
                        break;
                    case ImagesEnum.OM2_icon_menu_status_available:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-menu-status-available.xaml";
                        break;
                    case ImagesEnum.OM2_icon_menu_status_onFocus:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-menu-status-onFocus.xaml";
                        break;
                    case ImagesEnum.OM2_icon_menu_status_unavailable:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-menu-status-unavailable.xaml";
                        break;
                    case ImagesEnum.OM2_icon_menu_takingInput:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-menu-takingInput.xaml";
                        break;
                    case ImagesEnum.OM2_icon_pdf:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-pdf.xaml";
                        break;
                    case ImagesEnum.OM2_icon_menu:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-menu.xaml";
                        break;
                    case ImagesEnum.OM2_icon_my_speedport_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-my-speedport-white.xaml";
                        break;
                    case ImagesEnum.OM2_icon_my_speedport:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-my-speedport.xaml";
                        break;
                    case ImagesEnum.OM2_icon_not_connected_status:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-not-connected-status.xaml";
                        break;
                    case ImagesEnum.OM2_icon_online_checkmark:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-online-checkmark.xaml";
                        break;
                    case ImagesEnum.OM2_icon_online_hotspot_no_internet:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-online-hotspot-no-internet.xaml";
                        break;
                    case ImagesEnum.OM2_icon_online_hotspot:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-online-hotspot.xaml";
                        break;
                    case ImagesEnum.OM2_icon_open_browser_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-open-browser-white.xaml";
                        break;
                    case ImagesEnum.OM2_icon_open_browser:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-open-browser.xaml";
                        break;
                    case ImagesEnum.OM2_icon_profile:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-profile.xaml";
                        break;
                    case ImagesEnum.OM2_icon_reboot_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-reboot-white.xaml";
                        break;
                    case ImagesEnum.OM2_icon_retry_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-retry-white.xaml";
                        break;
                    case ImagesEnum.OM2_icon_speedphone_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-speedphone-white.xaml";
                        break;
                    case ImagesEnum.OM2_icon_speedphone:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-speedphone.xaml";
                        break;
                    case ImagesEnum.OM2_icon_speedport_manual_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-speedport-manual-white.xaml";
                        break;
                    case ImagesEnum.OM2_icon_speedport_manual:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-speedport-manual.xaml";
                        break;
                    case ImagesEnum.OM2_icon_user:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-user.xaml";
                        break;
                    case ImagesEnum.OM2_icon_wifi_available_1_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-wifi-available-1-white.xaml";
                        break;
                    case ImagesEnum.OM2_icon_wifi_available_1:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-wifi-available-1.xaml";
                        break;
                    case ImagesEnum.OM2_icon_wifi_available_2_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-wifi-available-2-white.xaml";
                        break;
                    case ImagesEnum.OM2_icon_wifi_available_2:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-wifi-available-2.xaml";
                        break;
                    case ImagesEnum.OM2_icon_wifi_available_3_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-wifi-available-3-white.xaml";
                        break;
                    case ImagesEnum.OM2_icon_wifi_available_3:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-wifi-available-3.xaml";
                        break;
                    case ImagesEnum.OM2_icon_wifi_available_4_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-wifi-available-4-white.xaml";
                        break;
                    case ImagesEnum.OM2_icon_wifi_available_4:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-wifi-available-4.xaml";
                        break;
                    case ImagesEnum.OM2_icon_wifi_available_locked_1_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-wifi-available-locked-1-white.xaml";
                        break;
                    case ImagesEnum.OM2_icon_wifi_available_locked_1:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-wifi-available-locked-1.xaml";
                        break;
                    case ImagesEnum.OM2_icon_wifi_available_locked_2_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-wifi-available-locked-2-white.xaml";
                        break;
                    case ImagesEnum.OM2_icon_wifi_available_locked_2:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-wifi-available-locked-2.xaml";
                        break;
                    case ImagesEnum.OM2_icon_wifi_available_locked_3_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-wifi-available-locked-3-white.xaml";
                        break;
                    case ImagesEnum.OM2_icon_wifi_available_locked_3:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-wifi-available-locked-3.xaml";
                        break;
                    case ImagesEnum.OM2_icon_wifi_available_locked_4_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-wifi-available-locked-4-white.xaml";
                        break;
                    case ImagesEnum.OM2_icon_wifi_available_locked_4:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-wifi-available-locked-4.xaml";
                        break;
                    case ImagesEnum.OM2_icon_hotspot_systray:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-hotspot-systray.xaml";
                        break;
                    case ImagesEnum.OM2_toggle_active:
                        relPath = "ObmeRia.View.Resources.Images.OM2.toggle_active.xaml";
                        break;
                    case ImagesEnum.OM2_toggle_active_onfocus:
                        // OM2_toggle_active_onfocus reads toggle_active_onFocus.xaml. The capital
                        // F in the file name is required even though the enum member is lower
                        // case, because the string, not the member name, is matched against the
                        // manifest.
                        relPath = "ObmeRia.View.Resources.Images.OM2.toggle_active_onFocus.xaml";
                        break;
                    case ImagesEnum.OM2_toggle_inactive:
                        relPath = "ObmeRia.View.Resources.Images.OM2.toggle_inactive.xaml";
                        break;
                    case ImagesEnum.OM2_Toggle_inaktiv_neu_gross:
                        // The gross toggle values form a separate file set from toggle_active and
                        // toggle_inactive. The loader does not relate the two sets, so each needs
                        // its own resource.
                        relPath = "ObmeRia.View.Resources.Images.OM2.Toggle-inaktiv-neu_gross.xaml";
                        break;
                    case ImagesEnum.OM2_Toggle_aktiv_neu_gross:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Toggle-aktiv-neu_gross.xaml";
                        break;
                    case ImagesEnum.OM2_Toggle_aktiv_neu_gross_onfocus:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Toggle-aktiv-neu_gross_onFocus.xaml";
                        break;
                    case ImagesEnum.OM2_keinWLAN:
                        relPath = "ObmeRia.View.Resources.Images.OM2.keinWLAN.xaml";
                        break;
                    case ImagesEnum.OM2_Handbuch:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Handbuch.xaml";
                        break;
                    case ImagesEnum.OM2_FW_Update:
                        relPath = "ObmeRia.View.Resources.Images.OM2.FW_Update.xaml";
                        break;
                    case ImagesEnum.OM2_FW_update_check:
                        relPath = "ObmeRia.View.Resources.Images.OM2.FW-update_check.xaml";
                        break;
                    case ImagesEnum.OM2_icon_wlan_settings_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-wlan-settings-white.xaml";
                        break;
                    case ImagesEnum.OM2_icon_wlan_settings:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-wlan-settings.xaml";
                        break;
                    case ImagesEnum.OM2_icon_wlan_share_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-wlan-share-white.xaml";
                        break;
                    case ImagesEnum.OM2_icon_wlan_share:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-wlan-share.xaml";
                        break;
                    case ImagesEnum.OM2_input_field_available:
                        // The input-field values come in plain, m and wide forms, each with four
                        // states: available, invalid, onFocus and takingInput. The plain form
                        // starts here and continues with its other three states after the m block.
                        relPath = "ObmeRia.View.Resources.Images.OM2.input-field-available.xaml";
                        break;
                    case ImagesEnum.OM2_input_field_m_available:
                        relPath = "ObmeRia.View.Resources.Images.OM2.input-field-m-available.xaml";
                        break;
                    case ImagesEnum.OM2_input_field_m_invalid:
                        relPath = "ObmeRia.View.Resources.Images.OM2.input-field-m-invalid.xaml";
                        break;
                    case ImagesEnum.OM2_input_field_m_onFocus:
                        relPath = "ObmeRia.View.Resources.Images.OM2.input-field-m-onFocus.xaml";
                        break;
                    case ImagesEnum.OM2_input_field_m_takingInput:
                        relPath = "ObmeRia.View.Resources.Images.OM2.input-field-m-takingInput.xaml";
                        break;
                    case ImagesEnum.OM2_input_field_invalid:
                        relPath = "ObmeRia.View.Resources.Images.OM2.input-field-invalid.xaml";
                        break;
                    case ImagesEnum.OM2_input_field_onFocus:
                        relPath = "ObmeRia.View.Resources.Images.OM2.input-field-onFocus.xaml";
                        break;
                    case ImagesEnum.OM2_input_field_takingInput:
                        relPath = "ObmeRia.View.Resources.Images.OM2.input-field-takingInput.xaml";
                        break;
                    case ImagesEnum.OM2_input_field_wide_available:
                        relPath = "ObmeRia.View.Resources.Images.OM2.input-field-wide-available.xaml";
                        break;
                    case ImagesEnum.OM2_input_field_wide_invalid:
                        relPath = "ObmeRia.View.Resources.Images.OM2.input-field-wide-invalid.xaml";
                        break;
                    case ImagesEnum.OM2_input_field_wide_onFocus:
                        relPath = "ObmeRia.View.Resources.Images.OM2.input-field-wide-onFocus.xaml";
                        break;
                    case ImagesEnum.OM2_input_field_wide_takingInput:
                        relPath = "ObmeRia.View.Resources.Images.OM2.input-field-wide-takingInput.xaml";
                        break;
                    case ImagesEnum.OM2_password_hint:
                        relPath = "ObmeRia.View.Resources.Images.OM2.password-hint.xaml";
                        break;
                    case ImagesEnum.OM2_progress_bar_background_light:
                        // The four progress-bar values are a background and a bar, each with a
                        // light variant. Any layering of bar over background happens in the
                        // consumer.
                        relPath = "ObmeRia.View.Resources.Images.OM2.progress-bar-background-light.xaml";
                        break;
                    case ImagesEnum.OM2_progress_bar_background:
                        relPath = "ObmeRia.View.Resources.Images.OM2.progress-bar-background.xaml";
                        break;
                    case ImagesEnum.OM2_progress_bar_light:
                        relPath = "ObmeRia.View.Resources.Images.OM2.progress-bar-light.xaml";
                        break;
                    case ImagesEnum.OM2_progress_bar:
                        relPath = "ObmeRia.View.Resources.Images.OM2.progress-bar.xaml";
                        break;
                    case ImagesEnum.OM2_devices_icon_computer_graphical:
                        // The Devices values read from a deeper folder, so the name gains one more
                        // dotted segment, Images.OM2.Devices. The loader treats it as nothing more
                        // than a longer string.
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.icon-computer-graphical.xaml";
                        break;
                    case ImagesEnum.OM2_devices_icon_computer_magenta:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.icon-computer-magenta.xaml";
                        break;
                    case ImagesEnum.OM2_devices_icon_computer_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.icon-computer-white.xaml";
                        break;
                    case ImagesEnum.OM2_devices_icon_computer:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.icon-computer.xaml";
                        break;
                    case ImagesEnum.OM2_devices_icon_entertain_tv_graphical:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.icon-entertain-tv-graphical.xaml";
                        break;
                    case ImagesEnum.OM2_devices_icon_entertain_tv_magenta:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.icon-entertain-tv-magenta.xaml";
                        break;
                    case ImagesEnum.OM2_devices_icon_entertain_tv_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.icon-entertain-tv-white.xaml";
                        break;
                    case ImagesEnum.OM2_devices_icon_entertain_tv:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.icon-entertain-tv.xaml";
                        break;
                    case ImagesEnum.OM2_devices_icon_festnetz_graphical:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.icon-festnetz-graphical.xaml";
                        break;
                    case ImagesEnum.OM2_devices_icon_festnetz_magenta:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.icon-festnetz-magenta.xaml";
                        break;
                    case ImagesEnum.OM2_devices_icon_festnetz_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.icon-festnetz-white.xaml";
                        break;
                    case ImagesEnum.OM2_devices_icon_festnetz:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.icon-festnetz.xaml";
                        break;
                    case ImagesEnum.OM2_devices_icon_my_speedport_graphical:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.icon-my-speedport-graphical.xaml";
                        break;
                    case ImagesEnum.OM2_devices_icon_my_speedport_magenta:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.icon-my-speedport-magenta.xaml";
                        break;
                    case ImagesEnum.OM2_devices_icon_my_speedport_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.icon-my-speedport-white.xaml";
                        break;
                    case ImagesEnum.OM2_devices_icon_my_speedport:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.icon-my-speedport.xaml";
                        break;
                    case ImagesEnum.OM2_devices_icon_smartphone_graphical:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.icon-smartphone-graphical.xaml";
                        break;
                    case ImagesEnum.OM2_devices_icon_smartphone_magenta:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.icon-smartphone-magenta.xaml";
                        break;
                    case ImagesEnum.OM2_devices_icon_smartphone_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.icon-smartphone-white.xaml";
                        break;
                    case ImagesEnum.OM2_devices_icon_smartphone:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.icon-smartphone.xaml";
                        break;
                    case ImagesEnum.OM2_devices_icon_speedphone_graphical:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.icon-speedphone-graphical.xaml";
                        break;
                    case ImagesEnum.OM2_devices_icon_speedphone_magenta:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.icon-speedphone-magenta.xaml";
                        break;
                    case ImagesEnum.OM2_devices_icon_speedphone_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.icon-speedphone-white.xaml";
                        break;
                    case ImagesEnum.OM2_devices_icon_speedphone:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.icon-speedphone.xaml";
                        break;
                    case ImagesEnum.OM2_devices_icon_tablet_magenta_graphical:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.icon-tablet-magenta-graphical.xaml";
                        break;
                    case ImagesEnum.OM2_devices_icon_tablet_magenta:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.icon-tablet-magenta.xaml";
                        break;
                    case ImagesEnum.OM2_devices_icon_tablet_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.icon-tablet-white.xaml";
                        break;
                    case ImagesEnum.OM2_devices_icon_tablet:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.icon-tablet.xaml";
                        break;
                    case ImagesEnum.OM2_devices_netzwerk_icon_connection_unknown:
                        // The netzwerk_icons_ prefix is part of each file name in the Devices
                        // folder, not an extra folder. It joins the rest of the name with
                        // underscores rather than a dot.
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.netzwerk_icons_icon_connection_unknown.xaml";
                        break;
                    case ImagesEnum.OM2_devices_netzwerk_icon_connection_unknown_small_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.netzwerk_icons_icon_connection_unknown_small-white.xaml";
                        break;
                    case ImagesEnum.OM2_devices_netzwerk_icon_connection_unknown_small:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.netzwerk_icons_icon_connection_unknown_small.xaml";
                        break;
                    case ImagesEnum.OM2_devices_netzwerk_icon_homeplug_stromleitung_small_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.netzwerk_icons_icon_homeplug-stromleitung_white.xaml";
                        break;
                    case ImagesEnum.OM2_devices_netzwerk_icon_homeplug_stromleitung_small:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.netzwerk_icons_icon_homeplug-stromleitung_small.xaml";
                        break;
                    case ImagesEnum.OM2_devices_netzwerk_icon_homeplug_stromleitung:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.netzwerk_icons_icon_homeplug-stromleitung.xaml";
                        break;
                    case ImagesEnum.OM2_devices_netzwerk_icon_homeplug_telefonleitung:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.netzwerk_icons_icon_homeplug-telefonleitung.xaml";
                        break;
                    case ImagesEnum.OM2_devices_netzwerk_icon_homeplug_telefonleitung_small_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.netzwerk_icons_icon_homeplug-telefonleitung-white.xaml";
                        break;
                    case ImagesEnum.OM2_devices_netzwerk_icon_homeplug_telefonleitung_small:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.netzwerk_icons_icon_homeplug-telefonleitung_small.xaml";
                        break;
                    case ImagesEnum.OM2_devices_netzwerk_icon_lan:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.netzwerk_icons_icon_lan.xaml";
                        break;
                    case ImagesEnum.OM2_devices_netzwerk_icon_lan_small:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.netzwerk_icons_icon_lan_small.xaml";
                        break;
                    case ImagesEnum.OM2_devices_netzwerk_icon_lan_small_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.netzwerk_icons_icon_lan_small_white.xaml";
                        break;
                    case ImagesEnum.OM2_devices_netzwerk_icon_usb:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.netzwerk_icons_icon_usb.xaml";
                        break;
                    case ImagesEnum.OM2_devices_netzwerk_icon_usb_small_white_new:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.netzwerk_icons_icon_usb_small-white.xaml";
                        break;
                    case ImagesEnum.OM2_devices_netzwerk_icon_usb_small_new:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.netzwerk_icons_icon_usb_small.xaml";
                        break;
                    case ImagesEnum.OM2_devices_netzwerk_icon_wlan:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.netzwerk_icons_icon_wlan.xaml";
                        break;
                    case ImagesEnum.OM2_devices_netzwerk_icon_wlan_small_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.netzwerk_icons_icon_wlan_small-white.xaml";
                        break;
                    case ImagesEnum.OM2_devices_netzwerk_icon_wlan_small:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Devices.netzwerk_icons_icon_wlan_small.xaml";
                        break;
                    case ImagesEnum.OM2_router_check_cables:
                        relPath = "ObmeRia.View.Resources.Images.OM2.router-check-cables.xaml";
                        break;
                    case ImagesEnum.OM2_router_reboot:
                        relPath = "ObmeRia.View.Resources.Images.OM2.router-reboot.xaml";
                        break;
                    case ImagesEnum.OM2_router_retry:
                        relPath = "ObmeRia.View.Resources.Images.OM2.router-retry.xaml";
                        break;
                    case ImagesEnum.OM_icon_connection_ok:
                        // These two OM values sit among the OM2 cases, but their strings point at
                        // the OM folder. The string decides the folder, not the position of the
                        // case.
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-connection-ok.xaml";
                        break;
                    case ImagesEnum.OM_icon_connection_err:
                        relPath = "ObmeRia.View.Resources.Images.OM.icon-connection-err.xaml";
                        break;
                    case ImagesEnum.OM2_scroll_bar_background:
                        // The scroll-bar values are a track and a thumb, with a separate
                        // takingInput thumb. Each is requested and cached separately.
                        relPath = "ObmeRia.View.Resources.Images.OM2.scroll-bar-background.xaml";
                        break;
                    case ImagesEnum.OM2_scroll_thumb_taking_input:
                        relPath = "ObmeRia.View.Resources.Images.OM2.scroll-thumb-taking-input.xaml";
                        break;
                    case ImagesEnum.OM2_scroll_thumb:
                        relPath = "ObmeRia.View.Resources.Images.OM2.scroll-thumb.xaml";
                        break;
                    case ImagesEnum.OM2_small_switch_off_onFocus:
                        // The small-switch file set has six states, on and off each with plain,
                        // onFocus and takingInput. The larger switch set below has only four, with
                        // no takingInput state.
                        relPath = "ObmeRia.View.Resources.Images.OM2.small-switch-off-onFocus.xaml";
                        break;
                    case ImagesEnum.OM2_small_switch_off_takingInput:
                        relPath = "ObmeRia.View.Resources.Images.OM2.small-switch-off-takingInput.xaml";
                        break;
                    case ImagesEnum.OM2_small_switch_off:
                        relPath = "ObmeRia.View.Resources.Images.OM2.small-switch-off.xaml";
                        break;
                    case ImagesEnum.OM2_small_switch_on_onFocus:
                        relPath = "ObmeRia.View.Resources.Images.OM2.small-switch-on-onFocus.xaml";
                        break;
                    case ImagesEnum.OM2_small_switch_on_takingInput:
                        relPath = "ObmeRia.View.Resources.Images.OM2.small-switch-on-takingInput.xaml";
                        break;
                    case ImagesEnum.OM2_small_switch_on:
                        relPath = "ObmeRia.View.Resources.Images.OM2.small-switch-on.xaml";
                        break;
                    case ImagesEnum.OM2_switch_off_onFocus:
                        relPath = "ObmeRia.View.Resources.Images.OM2.switch-off-onFocus.xaml";
                        break;
                    case ImagesEnum.OM2_switch_off:
                        relPath = "ObmeRia.View.Resources.Images.OM2.switch-off.xaml";
                        break;
                    case ImagesEnum.OM2_switch_on_onFocus:
                        relPath = "ObmeRia.View.Resources.Images.OM2.switch-on-onFocus.xaml";
                        break;
                    case ImagesEnum.OM2_switch_on:
                        relPath = "ObmeRia.View.Resources.Images.OM2.switch-on.xaml";
                        break;
                    // This resource sits directly in the Images folder, not in the OM subfolder
                    // like the other OM values.
                    case ImagesEnum.OM_graphic_wlan_key_hint:
                        relPath = "ObmeRia.View.Resources.Images.graphic-wlan-key-hint.xaml";
                        break;
                    case ImagesEnum.OM_graphic_small_tae:
                        // After the single value placed at the Images root, the cases return to
                        // the OM folder.
                        relPath = "ObmeRia.View.Resources.Images.OM.graphic-small-tae.xaml";
                        break;
                    case ImagesEnum.OM_graphic_small_router:
                        relPath = "ObmeRia.View.Resources.Images.OM.graphic-small-router.xaml";
                        break;
                    case ImagesEnum.OM_graphic_small_router_warning:
                        relPath = "ObmeRia.View.Resources.Images.OM.graphic-small-router-warning.xaml";
                        break;
                    case ImagesEnum.OM_graphic_small_router_reboot:
                        relPath = "ObmeRia.View.Resources.Images.OM.graphic-small-router-reboot.xaml";
                        break;
                    case ImagesEnum.OM_graphic_small_router_lte_online_4:
                        // The lte_online values are listed from 4 down to 1. Listing order has no
                        // effect; each number is matched by value.
                        relPath = "ObmeRia.View.Resources.Images.OM.graphic-small-router-lte-online-4.xaml";
                        break;
                    case ImagesEnum.OM_graphic_small_router_lte_online_3:
                        relPath = "ObmeRia.View.Resources.Images.OM.graphic-small-router-lte-online-3.xaml";
                        break;
                    case ImagesEnum.OM_graphic_small_router_lte_online_2:
                        relPath = "ObmeRia.View.Resources.Images.OM.graphic-small-router-lte-online-2.xaml";
                        break;
                    case ImagesEnum.OM_graphic_small_router_lte_online_1:
                        relPath = "ObmeRia.View.Resources.Images.OM.graphic-small-router-lte-online-1.xaml";
                        break;
                    case ImagesEnum.OM_graphic_small_router_lte_available:
                        relPath = "ObmeRia.View.Resources.Images.OM.graphic-small-router-lte-available.xaml";
                        break;
                    case ImagesEnum.OM_graphic_small_laptop:
                        relPath = "ObmeRia.View.Resources.Images.OM.graphic-small-laptop.xaml";
                        break;
                    case ImagesEnum.OM_graphic_small_hotspot:
                        relPath = "ObmeRia.View.Resources.Images.OM.graphic-small-hotspot.xaml";
                        break;
                    case ImagesEnum.OM_graphic_small_hotspot_w_text:
                        relPath = "ObmeRia.View.Resources.Images.OM.graphic-small-hotspot-w-text.xaml";
                        break;
                    case ImagesEnum.OM_graphic_medium_router:
                        relPath = "ObmeRia.View.Resources.Images.OM.graphic-medium-router.xaml";
                        break;
                    case ImagesEnum.OM_graphic_medium_laptop_wifi_available:
                        relPath = "ObmeRia.View.Resources.Images.OM.graphic-medium-laptop-wifi-available.xaml";
                        break;
                    case ImagesEnum.OM_graphic_medium_laptop_wifi_active:
                        relPath = "ObmeRia.View.Resources.Images.OM.graphic-medium-laptop-wifi-active.xaml";
                        break;
                    case ImagesEnum.OM_graphic_medium_laptop_wifi_tethering:
                        relPath = "ObmeRia.View.Resources.Images.OM.graphic-medium-laptop-wifi-tethering.xaml";
                        break;
                    case ImagesEnum.OM_graphic_medium_laptop_lan_cable:
                        relPath = "ObmeRia.View.Resources.Images.OM.graphic-medium-laptop-lan-cable.xaml";
                        break;
                    case ImagesEnum.OM_graphic_large_router_warning:
                        relPath = "ObmeRia.View.Resources.Images.OM.graphic-large-router-warning.xaml";
                        break;
                    case ImagesEnum.OM_graphic_large_router_reboot:
                        relPath = "ObmeRia.View.Resources.Images.OM.graphic-large-router-reboot.xaml";
                        break;
                    case ImagesEnum.OM2b_main_router_background:
                        // This png and the two after it, plus three backgrounds further down, are
                        // the png resources of the OM2 folder. Like every png here, each is
                        // decoded fully into memory when loaded, because the bitmap uses
                        // CacheOption OnLoad.
                        relPath = "ObmeRia.View.Resources.Images.OM2.router-background.png";
                        break;
                    case ImagesEnum.OM2b_main_blank_background:
                        relPath = "ObmeRia.View.Resources.Images.OM2.blank-background.png";
                        break;
                    case ImagesEnum.OM2b_router_meinSpeedport:
                        relPath = "ObmeRia.View.Resources.Images.OM2.image_router_meinSpeedport.png";
                        break;
                    case ImagesEnum.OM2b_icon_cd_rom_graphical:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon_cd-rom_graphical.xaml";
                        break;
                    case ImagesEnum.OM2b_icon_datenschutz_graphical:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon_datenschutz_graphical.xaml";
                        break;
                    case ImagesEnum.OM2b_icon_download_graphical:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon_download_graphical.xaml";
                        break;
                    case ImagesEnum.OM2b_icon_router_graphical:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon_router_graphical.xaml";
                        break;
                    case ImagesEnum.OM2b_icon_user_manual_graphical:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon_user-manual_graphical.xaml";
                        break;
                    case ImagesEnum.OM2_icon_back:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-back.xaml";
                        break;
                    case ImagesEnum.OM2_icon_lan_available:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-lan_available.xaml";
                        break;
                    case ImagesEnum.OM2_icon_lan_hover:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-lan_hover.xaml";
                        break;
                    case ImagesEnum.OM2_icon_menu_info_available_onFocus:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-menu-info-available-onFocus.xaml";
                        break;
                    case ImagesEnum.OM2_icon_menu_info_unavailable:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-menu-info-unavailable.xaml";
                        break;
                    case ImagesEnum.OM2_icon_order_pass_available:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-order-pass-available.xaml";
                        break;
                    case ImagesEnum.OM2_icon_order_pass_hover:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-order-pass-hover.xaml";
                        break;
                    case ImagesEnum.OM2_icon_order_pass_hover_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-order-pass-hover - white.xaml";
                        break;
                    case ImagesEnum.OM2_icon_wlan_available:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-wlan-vailable.xaml";
                        break;
                    case ImagesEnum.OM2_icon_wlan_hover:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-wlan-hover.xaml";
                        break;
                    case ImagesEnum.OM2_cd_rom_graphical_neu:
                        relPath = "ObmeRia.View.Resources.Images.OM2.cd-rom_graphical_neu.xaml";
                        break;
                    case ImagesEnum.OM2_cd_rom_graphical_neu_inactive:
                        // cd-rom_graphical_neu_inactive is a third file next to cd-rom_graphical
                        // and cd-rom_graphical_neu: three keys, three resources and three cache
                        // entries.
                        relPath = "ObmeRia.View.Resources.Images.OM2.cd-rom_graphical_neu_inactive.xaml";
                        break;
                    case ImagesEnum.OM2_icon_mobile_status:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-mobile-status.xaml";
                        break;
                    case ImagesEnum.OM2_icon_hotspot_portal_new_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon_hotspot-portal-new-white.xaml";
                        break;
                    case ImagesEnum.OM2_icon_hotspot_portal_new:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon_hotspot-portal-new.xaml";
                        break;
                    case ImagesEnum.OM2_icon_hotspotmap_new:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon_hotspotmap-new.xaml";
                        break;
                    case ImagesEnum.OM2_icon_hotspotmap_new_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon_hotspotmap-new_white.xaml";
                        break;
                    case ImagesEnum.OM2_icon_Manual_graphical_content_neu:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon_Manual_graphical_content_neu.xaml";
                        break;
                    case ImagesEnum.OM2_icon_Manual_graphical_kachel_neu:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon_Manual_graphical_kachel_neu.xaml";
                        break;
                    case ImagesEnum.OM2_icon_settings_new_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon_settings-new-white.xaml";
                        break;
                    case ImagesEnum.OM2_icon_settings_new:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon_settings-new.xaml";
                        break;
                    case ImagesEnum.OM2_d3_computer_outline:
                        // The d3 values read from a Netzwerkgeraete subfolder of OM2, and a few
                        // cases later from a Funktionen subfolder. Each outline file has a _white
                        // twin that is a separate key.
                        relPath = "ObmeRia.View.Resources.Images.OM2.Netzwerkgeraete.computer_outline.xaml";
                        break;
                    case ImagesEnum.OM2_d3_games_outline:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Netzwerkgeraete.games_outline.xaml";
                        break;
                    case ImagesEnum.OM2_d3_internet_outline:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Netzwerkgeraete.internet_outline.xaml";
                        break;
                    case ImagesEnum.OM2_d3_iptv_outline:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Netzwerkgeraete.iptv_outline.xaml";
                        break;
                    case ImagesEnum.OM2_d3_media_receiver_outline:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Netzwerkgeraete.media-receiver_outline.xaml";
                        break;
                    case ImagesEnum.OM2_d3_print_outline:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Netzwerkgeraete.print_outline.xaml";
                        break;
                    case ImagesEnum.OM2_d3_router_outline:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Netzwerkgeraete.router_outline.xaml";
                        break;
                    case ImagesEnum.OM2_d3_sd_card_outline:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Netzwerkgeraete.sd-card_outline.xaml";
                        break;
                    case ImagesEnum.OM2_d3_server_outline:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Netzwerkgeraete.server_outline.xaml";
                        break;
                    case ImagesEnum.OM2_d3_smartphone_outline:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Netzwerkgeraete.smartphone_outline.xaml";
                        break;
                    case ImagesEnum.OM2_d3_tablet_pc_outline:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Netzwerkgeraete.tablet-pc_outline.xaml";
                        break;
                    case ImagesEnum.OM2_d3_powerline:
                        // OM2_d3_powerline maps to powerline-adapter_outline.xaml. The file name
                        // is longer than the enum member suggests, which is why every string is
                        // written out in full rather than derived from the member.
                        relPath = "ObmeRia.View.Resources.Images.OM2.Netzwerkgeraete.powerline-adapter_outline.xaml";
                        break;
                    case ImagesEnum.OM2_d3_speedphone_outline:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Netzwerkgeraete.speedphone_outline.xaml";
                        break;
                    case ImagesEnum.OM2_d3_wi_fi_repeater_outline:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Netzwerkgeraete.wi-fi-repeater_outline.xaml";
                        break;
                    case ImagesEnum.OM2_d3_computer_outline_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Netzwerkgeraete.computer_outline_white.xaml";
                        break;
                    case ImagesEnum.OM2_d3_games_outline_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Netzwerkgeraete.games_outline_white.xaml";
                        break;
                    case ImagesEnum.OM2_d3_internet_outline_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Netzwerkgeraete.internet_outline_white.xaml";
                        break;
                    case ImagesEnum.OM2_d3_iptv_outline_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Netzwerkgeraete.iptv_outline_white.xaml";
                        break;
                    case ImagesEnum.OM2_d3_media_receiver_outline_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Netzwerkgeraete.media-receiver_outline_white.xaml";
                        break;
                    case ImagesEnum.OM2_d3_print_outline_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Netzwerkgeraete.print_outline_white.xaml";
                        break;
                    case ImagesEnum.OM2_d3_router_outline_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Netzwerkgeraete.router_outline_white.xaml";
                        break;
                    case ImagesEnum.OM2_d3_sd_card_outline_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Netzwerkgeraete.sd-card_outline_white.xaml";
                        break;
                    case ImagesEnum.OM2_d3_server_outline_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Netzwerkgeraete.server_outline_white.xaml";
                        break;
                    case ImagesEnum.OM2_d3_smartphone_outline_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Netzwerkgeraete.smartphone_outline_white.xaml";
                        break;
                    case ImagesEnum.OM2_d3_tablet_pc_outline_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Netzwerkgeraete.tablet-pc_outline_white.xaml";
                        break;
                    case ImagesEnum.OM2_d3_powerline_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Netzwerkgeraete.powerline-adapter_outline_white.xaml";
                        break;
                    case ImagesEnum.OM2_d3_speedphone_outline_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Netzwerkgeraete.speedphone_outline_white.xaml";
                        break;
                    case ImagesEnum.OM2_d3_wi_fi_repeater_outline_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Netzwerkgeraete.wi-fi-repeater_outline_white.xaml";
                        break;
                    case ImagesEnum.OM2_d3_edit_outline:
                        // The Funktionen subfolder holds the three view and edit outlines. Like
                        // Netzwerkgeraete, it adds one segment to the dotted name.
                        relPath = "ObmeRia.View.Resources.Images.OM2.Funktionen.edit_outline.xaml";
                        break;
                    case ImagesEnum.OM2_d3_list_view_outline:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Funktionen.list-view_outline.xaml";
                        break;
                    case ImagesEnum.OM2_d3_tile_view_outline:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Funktionen.tile-view_outline.xaml";
                        break;
                    // Same resource as OM2_Hautptmenue_Sicherheit above; cached under its own key.
                    case ImagesEnum.OM2_d3_Hautptmenue_Sicherheit:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Hautptmenue_Sicherheit.xaml";
                        break;
                    case ImagesEnum.OM2_d3_Status_green:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Status_green.xaml";
                        break;
                    case ImagesEnum.OM2_d3_Status_orange:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Status_orange.xaml";
                        break;
                    case ImagesEnum.OM2_d3_Status_red:
                        relPath = "ObmeRia.View.Resources.Images.OM2.Status_red.xaml";
                        break;
                    case ImagesEnum.OM2_icon_airplane_grey:
                        // The colour words at the end, such as _grey, _blue and _white, name
                        // separate files. This class applies no tint, so each colour must be
                        // embedded as its own resource.
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-airplane_grey.xaml";
                        break;
                    case ImagesEnum.OM2_icon_browser_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-browser_white.xaml";
                        break;
                    case ImagesEnum.OM2_icon_check_blue:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-check_blue.xaml";
                        break;
                    case ImagesEnum.OM2_icon_check_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-check_white.xaml";
                        break;
                    case ImagesEnum.OM2_icon_wifi_blue:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-wifi_blue.xaml";
                        break;
                    case ImagesEnum.OM2_icon_wifi_grey:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-wifi_grey.xaml";
                        break;
                    case ImagesEnum.OM2_icon_wifi_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-wifi_white.xaml";
                        break;
                    case ImagesEnum.OM2_offline_background:
                        // Another png, decoded by the bitmap branch. Its drawing size follows the
                        // bitmap's own width and height, not the size of the element that displays
                        // it.
                        relPath = "ObmeRia.View.Resources.Images.OM2.offline-background.png";
                        break;
                    case ImagesEnum.OM2_online_background:
                        relPath = "ObmeRia.View.Resources.Images.OM2.online-background.png";
                        break;
                    case ImagesEnum.OM2_speedport_background:
                        relPath = "ObmeRia.View.Resources.Images.OM2.speedport-background.png";
                        break;
                    case ImagesEnum.OM2_icon_link_arrow_blue:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-link-arrow_blue.xaml";
                        break;
                    case ImagesEnum.OM2_icon_link_arrow_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-link-arrow_white.xaml";
                        break;
                    case ImagesEnum.OM2_icon_warning_grey:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-warning_grey.xaml";
                        break;
                    case ImagesEnum.OM2_icon_check_grey:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-check_grey.xaml";
                        break;
                    case ImagesEnum.OM2_icon_Bandwidth_background_Grafic:
                        relPath = "ObmeRia.View.Resources.Images.OM2.bandwith_Background_traffic.xaml";
                        break;
                    case ImagesEnum.OM2_icon_Bandwidth_download_Grafic:
                        relPath = "ObmeRia.View.Resources.Images.OM2.bandwith_download_traffic.xaml";
                        break;
                    case ImagesEnum.OM2_icon_Bandwidth_upload_Grafic:
                        relPath = "ObmeRia.View.Resources.Images.OM2.bandwith_upload_traffic.xaml";
                        break;
                    case ImagesEnum.OM2_icon_menu_feedback_grey:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-menu-feedback.xaml";
                        break;
                    case ImagesEnum.OM2_icon_menu_feedback_white:
                        relPath = "ObmeRia.View.Resources.Images.OM2.icon-menu-feedback-onFocus.xaml";
                        break;
                    case ImagesEnum.OM2_speech_bubble_graphical:
                        relPath = "ObmeRia.View.Resources.Images.OM2.speech-bubble_graphical.xaml";
                        break;
                    case ImagesEnum.progress_left:
                        // The Controls values are the only ones in the Controls subfolder. The
                        // left end, the three mid variants and the right end are loaded and cached
                        // independently, so assembling a bar from them means up to five cache
                        // entries.
                        relPath = "ObmeRia.View.Resources.Images.Controls.progress_left.xaml";
                        break;
                    case ImagesEnum.progress_mid_empty:
                        relPath = "ObmeRia.View.Resources.Images.Controls.progress_mid_empty.xaml";
                        break;
                    case ImagesEnum.progress_mid_grey:
                        relPath = "ObmeRia.View.Resources.Images.Controls.progress_mid_grey.xaml";
                        break;
                    case ImagesEnum.progress_mid_magenta:
                        relPath = "ObmeRia.View.Resources.Images.Controls.progress_mid_magenta.xaml";
                        break;
                    case ImagesEnum.progress_right:
                        relPath = "ObmeRia.View.Resources.Images.Controls.progress_right.xaml";
                        break;
                    // None deliberately leaves relPath null, so it always yields null and nothing
                    // is cached.
                    case ImagesEnum.None:
                        // If this case were given a path, None would become a real image for every
                        // layout that sets it, because ProvideValue passes Image through to this
                        // method unchanged.
                        break;
                }


                // Only a resolved path is loaded. A null load result is not added, so a failed
                // lookup is tried again on the next request.
                if (relPath != null)
                {
                    // The load runs while the lock is still held. A slow XAML parse therefore
                    // delays every other caller of GetImageFromEnum, whatever value it asks for,
                    // until the parse ends. In exchange, no resource is parsed twice for the same
                    // key. An exception thrown here leaves the method, releases the lock and
                    // caches nothing.
                    drawingImage = LoadDrawingImageFromEmbeddedResource(relPath);
                    // A null load result skips the Add. A resource name that matches nothing
                    // therefore costs one manifest lookup on every request for that value.
                    if (drawingImage != null)
                    {
                        try
                        {
                            // The lock and the ContainsKey check make a duplicate key unlikely
                            // here. The handler keeps an existing entry if one is present, so the
                            // first image stored for a key stays the one that is returned.
                            CachedObjects.Add(imageNo.Value, drawingImage);
                        }
                        catch (ArgumentException)   // Element already in dictionary
                        {

                        }
                    }
                }

                // On the miss path, the returned object is the same instance that was just added.
                // The first caller and every later caller share it.
                return drawingImage;
            }
        }

        /// <summary>
        /// Called by the XAML parser when it reaches the extension. It returns the DrawingImage, or
        /// null, directly as the property value, so the target property must accept an ImageSource
        /// or an object.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Image is read at parse time, so changing it later does not update elements that were
            // already created.
            return GetImageFromEnum(Image);
        }




        /// <summary>
        /// Reads path from this assembly's manifest resources and parses it with XamlReader, or
        /// wraps it in a DrawingImage when it is a png file. It
        /// returns null when no resource has that name, or when the root element of the parsed XAML
        /// is not a DrawingImage. Exceptions thrown while parsing are not caught here and pass up
        /// to the caller. The stream is disposed before the method returns.
        /// </summary>
        private static DrawingImage LoadDrawingImageFromEmbeddedResource(string path)
        {
            // Resources are looked up in the assembly that contains ImageLoaderExt, not in the
            // calling or entry assembly, so the images must be embedded in this project.
            using (Stream stream = Assembly.GetAssembly(typeof(ImageLoaderExt)).GetManifestResourceStream(path))
            {
                // A null stream means no manifest resource has exactly this name. The method then
                // falls through to the final null without touching either parser.
                if (stream != null)
                {
                    // Only the ending of the name picks the branch, compared with
                    // OrdinalIgnoreCase, so .png and .PNG both take the bitmap path. Every other
                    // ending, .xaml included, is handed to XamlReader as XAML text.
                    if (path.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
                    {
                        // A BitmapImage has to be configured between BeginInit and EndInit. Its
                        // CacheOption and StreamSource must be set before EndInit, because EndInit
                        // uses them.
                        BitmapImage bitmap = new BitmapImage();
                        bitmap.BeginInit();
                        // OnLoad decodes the whole stream during EndInit. The bitmap then holds no
                        // reference to the stream once the using block disposes it, and the pixels
                        // stay available for the life of the cached image.
                        bitmap.CacheOption = BitmapCacheOption.OnLoad;
                        bitmap.StreamSource = stream;
                        // EndInit performs the decode. A stream that is not a valid image makes it
                        // throw, and that exception leaves this method and GetImageFromEnum
                        // without anything being cached.
                        bitmap.EndInit();
                        // Width and Height are in device-independent units, which WPF derives from
                        // the pixel size and the DPI stored in the file. A 64-pixel-wide image
                        // saved at 96 DPI gives a width of 64, and the same image saved at 192 DPI
                        // gives 32. The Rect starts at the origin, so the drawing's bounds equal
                        // the bitmap's size.
                        DrawingImage pngImage = new DrawingImage(new ImageDrawing(bitmap, new Rect(0, 0, bitmap.Width, bitmap.Height)));
                        // Freezing the DrawingImage also freezes the ImageDrawing and the
                        // BitmapImage inside it. The whole object graph is then read-only and can
                        // be shared across threads, like the XAML results.
                        pngImage.Freeze();
                        return pngImage;
                    }

                    // The pattern match rejects any other root type, such as a plain Drawing or a
                    // ResourceDictionary, without throwing.
                    if (XamlReader.Load(stream) is DrawingImage image)
                    {
                        // Freezing makes the image read-only, which lets the single cached
                        // instance be shared across elements and threads. After this, any attempt
                        // to modify it throws.
                        image.Freeze();
                        // XamlReader builds a fresh object graph on every call. Sharing between
                        // callers therefore comes from the cache, not from the parser.
                        return image;
                    }
                }
            }

            // Reached when the stream is null or when the parsed XAML root is some other type. In
            // the second case the parsed object is dropped, and GetImageFromEnum does not cache
            // the null.
            return null;
        }
    }
}
