/*
 * Builds a fixed table that maps short indexes 1 to 255 to opaque WPF colors, and makes a display
 * label for an index by searching the named properties of System.Windows.Media.Colors for a
 * matching value. ColorInfo holds one label and color pair and computes a brush and a hex string
 * from the color on demand. The signatures line up so that a key and value from the table can go
 * to GetColorName, and its result can go with the same color into the ColorInfo constructor.
 * Neither static method keeps state between calls, so they can be called in any order and any
 * number of times.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Media;

namespace QuateVik._5WPF
{
    /// <summary>
    /// Holds only static members, so it is never instantiated for its behaviour; each call rebuilds
    /// its result from scratch.
    /// </summary>
    public class AciColors
    {
        /// <summary>
        /// Returns a newly built dictionary on every call, so the caller owns it and may change it
        /// freely without affecting later calls. The cost is 255 Color values and a dictionary per
        /// call, which is worth caching if this is called often. Keys run from 1 to 255 with none
        /// missing in between, and there is no key 0. An index of 0, a negative index or any index
        /// above 255 makes the indexer throw KeyNotFoundException, while TryGetValue returns false.
        /// </summary>
        public static Dictionary<short, System.Windows.Media.Color> ACItoRGBLookup()
        {
            // No initial capacity is given, so the dictionary grows while the 255 entries are
            // added. Passing 255 to the constructor would avoid the resizes and change nothing
            // else.
            Dictionary<short, System.Windows.Media.Color> aci_lookup = new Dictionary<short, System.Windows.Media.Color>();
            // Color.FromRgb always sets alpha to 255, so every entry in this table is fully
            // opaque. That matters in GetColorName, which compares alpha as well as the RGB
            // channels.
            aci_lookup.Add(1, System.Windows.Media.Color.FromRgb(255, 0, 0));
            aci_lookup.Add(2, System.Windows.Media.Color.FromRgb(255, 255, 0));
            aci_lookup.Add(3, System.Windows.Media.Color.FromRgb(0, 255, 0));
            aci_lookup.Add(4, System.Windows.Media.Color.FromRgb(0, 255, 255));
            aci_lookup.Add(5, System.Windows.Media.Color.FromRgb(0, 0, 255));
            aci_lookup.Add(6, System.Windows.Media.Color.FromRgb(255, 0, 255));
            aci_lookup.Add(7, System.Windows.Media.Color.FromRgb(255, 255, 255));
            aci_lookup.Add(8, System.Windows.Media.Color.FromRgb(128, 128, 128));
            aci_lookup.Add(9, System.Windows.Media.Color.FromRgb(192, 192, 192));
            // Some RGB triples appear under more than one key; this key has the same channels as
            // key 1, for example. A reverse lookup from a color back to an index therefore need
            // not be unique, and GetColorName gives the same name in parentheses for both keys.
            aci_lookup.Add(10, System.Windows.Media.Color.FromRgb(0xFF, 0x00, 0x00));
            aci_lookup.Add(11, System.Windows.Media.Color.FromRgb(0xFF, 0x7F, 0x7F));
            aci_lookup.Add(12, System.Windows.Media.Color.FromRgb(0xCC, 0x00, 0x00));
            aci_lookup.Add(13, System.Windows.Media.Color.FromRgb(0xCC, 0x66, 0x66));
            aci_lookup.Add(14, System.Windows.Media.Color.FromRgb(0x99, 0x00, 0x00));
            aci_lookup.Add(15, System.Windows.Media.Color.FromRgb(0x99, 0x4C, 0x4C));
            aci_lookup.Add(16, System.Windows.Media.Color.FromRgb(0x7F, 0x00, 0x00));
            aci_lookup.Add(17, System.Windows.Media.Color.FromRgb(0x7F, 0x3F, 0x3F));
            aci_lookup.Add(18, System.Windows.Media.Color.FromRgb(0x4C, 0x00, 0x00));
            aci_lookup.Add(19, System.Windows.Media.Color.FromRgb(0x4C, 0x26, 0x26));
            aci_lookup.Add(20, System.Windows.Media.Color.FromRgb(0xFF, 0x3F, 0x00));
            aci_lookup.Add(21, System.Windows.Media.Color.FromRgb(0xFF, 0x9F, 0x7F));
            aci_lookup.Add(22, System.Windows.Media.Color.FromRgb(0xCC, 0x33, 0x00));
            aci_lookup.Add(23, System.Windows.Media.Color.FromRgb(0xCC, 0x7F, 0x66));
            aci_lookup.Add(24, System.Windows.Media.Color.FromRgb(0x99, 0x26, 0x00));
            aci_lookup.Add(25, System.Windows.Media.Color.FromRgb(0x99, 0x5F, 0x4C));
            aci_lookup.Add(26, System.Windows.Media.Color.FromRgb(0x7F, 0x1F, 0x00));
            aci_lookup.Add(27, System.Windows.Media.Color.FromRgb(0x7F, 0x4F, 0x3F));
            aci_lookup.Add(28, System.Windows.Media.Color.FromRgb(0x4C, 0x13, 0x00));
            aci_lookup.Add(29, System.Windows.Media.Color.FromRgb(0x4C, 0x2F, 0x26));
            aci_lookup.Add(30, System.Windows.Media.Color.FromRgb(0xFF, 0x7F, 0x00));
            aci_lookup.Add(31, System.Windows.Media.Color.FromRgb(0xFF, 0xBF, 0x7F));
            aci_lookup.Add(32, System.Windows.Media.Color.FromRgb(0xCC, 0x66, 0x00));
            aci_lookup.Add(33, System.Windows.Media.Color.FromRgb(0xCC, 0x99, 0x66));
            aci_lookup.Add(34, System.Windows.Media.Color.FromRgb(0x99, 0x4C, 0x00));
            aci_lookup.Add(35, System.Windows.Media.Color.FromRgb(0x99, 0x72, 0x4C));
            aci_lookup.Add(36, System.Windows.Media.Color.FromRgb(0x7F, 0x3F, 0x00));
            aci_lookup.Add(37, System.Windows.Media.Color.FromRgb(0x7F, 0x5F, 0x3F));
            aci_lookup.Add(38, System.Windows.Media.Color.FromRgb(0x4C, 0x26, 0x00));
            aci_lookup.Add(39, System.Windows.Media.Color.FromRgb(0x4C, 0x39, 0x26));
            aci_lookup.Add(40, System.Windows.Media.Color.FromRgb(0xFF, 0xBF, 0x00));
            aci_lookup.Add(41, System.Windows.Media.Color.FromRgb(0xFF, 0xDF, 0x7F));
            aci_lookup.Add(42, System.Windows.Media.Color.FromRgb(0xCC, 0x99, 0x00));
            aci_lookup.Add(43, System.Windows.Media.Color.FromRgb(0xCC, 0xB2, 0x66));
            aci_lookup.Add(44, System.Windows.Media.Color.FromRgb(0x99, 0x72, 0x00));
            aci_lookup.Add(45, System.Windows.Media.Color.FromRgb(0x99, 0x85, 0x4C));
            aci_lookup.Add(46, System.Windows.Media.Color.FromRgb(0x7F, 0x5F, 0x00));
            aci_lookup.Add(47, System.Windows.Media.Color.FromRgb(0x7F, 0x6F, 0x3F));
            aci_lookup.Add(48, System.Windows.Media.Color.FromRgb(0x4C, 0x39, 0x00));
            aci_lookup.Add(49, System.Windows.Media.Color.FromRgb(0x4C, 0x42, 0x26));
            aci_lookup.Add(50, System.Windows.Media.Color.FromRgb(0xFF, 0xFF, 0x00));
            aci_lookup.Add(51, System.Windows.Media.Color.FromRgb(0xFF, 0xFF, 0x7F));
            aci_lookup.Add(52, System.Windows.Media.Color.FromRgb(0xCC, 0xCC, 0x00));
            aci_lookup.Add(53, System.Windows.Media.Color.FromRgb(0xCC, 0xCC, 0x66));
            aci_lookup.Add(54, System.Windows.Media.Color.FromRgb(0x99, 0x99, 0x00));
            aci_lookup.Add(55, System.Windows.Media.Color.FromRgb(0x99, 0x99, 0x4C));
            aci_lookup.Add(56, System.Windows.Media.Color.FromRgb(0x7F, 0x7F, 0x00));
            aci_lookup.Add(57, System.Windows.Media.Color.FromRgb(0x7F, 0x7F, 0x3F));
            aci_lookup.Add(58, System.Windows.Media.Color.FromRgb(0x4C, 0x4C, 0x00));
            aci_lookup.Add(59, System.Windows.Media.Color.FromRgb(0x4C, 0x4C, 0x26));
            aci_lookup.Add(60, System.Windows.Media.Color.FromRgb(0xBF, 0xFF, 0x00));
            aci_lookup.Add(61, System.Windows.Media.Color.FromRgb(0xDF, 0xFF, 0x7F));
            aci_lookup.Add(62, System.Windows.Media.Color.FromRgb(0x99, 0xCC, 0x00));
            aci_lookup.Add(63, System.Windows.Media.Color.FromRgb(0xB2, 0xCC, 0x66));
            aci_lookup.Add(64, System.Windows.Media.Color.FromRgb(0x72, 0x99, 0x00));
            aci_lookup.Add(65, System.Windows.Media.Color.FromRgb(0x85, 0x99, 0x4C));
            aci_lookup.Add(66, System.Windows.Media.Color.FromRgb(0x5F, 0x7F, 0x00));
            aci_lookup.Add(67, System.Windows.Media.Color.FromRgb(0x6F, 0x7F, 0x3F));
            aci_lookup.Add(68, System.Windows.Media.Color.FromRgb(0x39, 0x4C, 0x00));
            aci_lookup.Add(69, System.Windows.Media.Color.FromRgb(0x42, 0x4C, 0x26));
            aci_lookup.Add(70, System.Windows.Media.Color.FromRgb(0x7F, 0xFF, 0x00));
            aci_lookup.Add(71, System.Windows.Media.Color.FromRgb(0xBF, 0xFF, 0x7F));
            aci_lookup.Add(72, System.Windows.Media.Color.FromRgb(0x66, 0xCC, 0x00));
            aci_lookup.Add(73, System.Windows.Media.Color.FromRgb(0x99, 0xCC, 0x66));
            aci_lookup.Add(74, System.Windows.Media.Color.FromRgb(0x4C, 0x99, 0x00));
            aci_lookup.Add(75, System.Windows.Media.Color.FromRgb(0x72, 0x99, 0x4C));
            aci_lookup.Add(76, System.Windows.Media.Color.FromRgb(0x3F, 0x7F, 0x00));
            aci_lookup.Add(77, System.Windows.Media.Color.FromRgb(0x5F, 0x7F, 0x3F));
            aci_lookup.Add(78, System.Windows.Media.Color.FromRgb(0x26, 0x4C, 0x00));
            aci_lookup.Add(79, System.Windows.Media.Color.FromRgb(0x39, 0x4C, 0x26));
            aci_lookup.Add(80, System.Windows.Media.Color.FromRgb(0x3F, 0xFF, 0x00));
            aci_lookup.Add(81, System.Windows.Media.Color.FromRgb(0x9F, 0xFF, 0x7F));
            aci_lookup.Add(82, System.Windows.Media.Color.FromRgb(0x33, 0xCC, 0x00));
            aci_lookup.Add(83, System.Windows.Media.Color.FromRgb(0x7F, 0xCC, 0x66));
            aci_lookup.Add(84, System.Windows.Media.Color.FromRgb(0x26, 0x99, 0x00));
            aci_lookup.Add(85, System.Windows.Media.Color.FromRgb(0x5F, 0x99, 0x4C));
            aci_lookup.Add(86, System.Windows.Media.Color.FromRgb(0x1F, 0x7F, 0x00));
            aci_lookup.Add(87, System.Windows.Media.Color.FromRgb(0x4F, 0x7F, 0x3F));
            aci_lookup.Add(88, System.Windows.Media.Color.FromRgb(0x13, 0x4C, 0x00));
            aci_lookup.Add(89, System.Windows.Media.Color.FromRgb(0x2F, 0x4C, 0x26));
            aci_lookup.Add(90, System.Windows.Media.Color.FromRgb(0x00, 0xFF, 0x00));
            aci_lookup.Add(91, System.Windows.Media.Color.FromRgb(0x7F, 0xFF, 0x7F));
            aci_lookup.Add(92, System.Windows.Media.Color.FromRgb(0x00, 0xCC, 0x00));
            aci_lookup.Add(93, System.Windows.Media.Color.FromRgb(0x66, 0xCC, 0x66));
            aci_lookup.Add(94, System.Windows.Media.Color.FromRgb(0x00, 0x99, 0x00));
            aci_lookup.Add(95, System.Windows.Media.Color.FromRgb(0x4C, 0x99, 0x4C));
            aci_lookup.Add(96, System.Windows.Media.Color.FromRgb(0x00, 0x7F, 0x00));
            aci_lookup.Add(97, System.Windows.Media.Color.FromRgb(0x3F, 0x7F, 0x3F));
            aci_lookup.Add(98, System.Windows.Media.Color.FromRgb(0x00, 0x4C, 0x00));
            aci_lookup.Add(99, System.Windows.Media.Color.FromRgb(0x26, 0x4C, 0x26));
            aci_lookup.Add(100, System.Windows.Media.Color.FromRgb(0x00, 0xFF, 0x3F));
            aci_lookup.Add(101, System.Windows.Media.Color.FromRgb(0x7F, 0xFF, 0x9F));
            aci_lookup.Add(102, System.Windows.Media.Color.FromRgb(0x00, 0xCC, 0x33));
            aci_lookup.Add(103, System.Windows.Media.Color.FromRgb(0x66, 0xCC, 0x7F));
            aci_lookup.Add(104, System.Windows.Media.Color.FromRgb(0x00, 0x99, 0x26));
            aci_lookup.Add(105, System.Windows.Media.Color.FromRgb(0x4C, 0x99, 0x5F));
            aci_lookup.Add(106, System.Windows.Media.Color.FromRgb(0x00, 0x7F, 0x1F));
            aci_lookup.Add(107, System.Windows.Media.Color.FromRgb(0x3F, 0x7F, 0x4F));
            aci_lookup.Add(108, System.Windows.Media.Color.FromRgb(0x00, 0x4C, 0x13));
            aci_lookup.Add(109, System.Windows.Media.Color.FromRgb(0x26, 0x4C, 0x2F));
            aci_lookup.Add(110, System.Windows.Media.Color.FromRgb(0x00, 0xFF, 0x7F));
            aci_lookup.Add(111, System.Windows.Media.Color.FromRgb(0x7F, 0xFF, 0xBF));
            aci_lookup.Add(112, System.Windows.Media.Color.FromRgb(0x00, 0xCC, 0x66));
            aci_lookup.Add(113, System.Windows.Media.Color.FromRgb(0x66, 0xCC, 0x99));
            aci_lookup.Add(114, System.Windows.Media.Color.FromRgb(0x00, 0x99, 0x4C));
            aci_lookup.Add(115, System.Windows.Media.Color.FromRgb(0x4C, 0x99, 0x72));
            aci_lookup.Add(116, System.Windows.Media.Color.FromRgb(0x00, 0x7F, 0x3F));
            aci_lookup.Add(117, System.Windows.Media.Color.FromRgb(0x3F, 0x7F, 0x5F));
            aci_lookup.Add(118, System.Windows.Media.Color.FromRgb(0x00, 0x4C, 0x26));
            aci_lookup.Add(119, System.Windows.Media.Color.FromRgb(0x26, 0x4C, 0x39));
            aci_lookup.Add(120, System.Windows.Media.Color.FromRgb(0x00, 0xFF, 0xBF));
            aci_lookup.Add(121, System.Windows.Media.Color.FromRgb(0x7F, 0xFF, 0xDF));
            aci_lookup.Add(122, System.Windows.Media.Color.FromRgb(0x00, 0xCC, 0x99));
            aci_lookup.Add(123, System.Windows.Media.Color.FromRgb(0x66, 0xCC, 0xB2));
            aci_lookup.Add(124, System.Windows.Media.Color.FromRgb(0x00, 0x99, 0x72));
            aci_lookup.Add(125, System.Windows.Media.Color.FromRgb(0x4C, 0x99, 0x85));
            aci_lookup.Add(126, System.Windows.Media.Color.FromRgb(0x00, 0x7F, 0x5F));
            aci_lookup.Add(127, System.Windows.Media.Color.FromRgb(0x3F, 0x7F, 0x6F));
            aci_lookup.Add(128, System.Windows.Media.Color.FromRgb(0x00, 0x4C, 0x39));
            aci_lookup.Add(129, System.Windows.Media.Color.FromRgb(0x26, 0x4C, 0x42));
            aci_lookup.Add(130, System.Windows.Media.Color.FromRgb(0x00, 0xFF, 0xFF));
            aci_lookup.Add(131, System.Windows.Media.Color.FromRgb(0x7F, 0xFF, 0xFF));
            aci_lookup.Add(132, System.Windows.Media.Color.FromRgb(0x00, 0xCC, 0xCC));
            aci_lookup.Add(133, System.Windows.Media.Color.FromRgb(0x66, 0xCC, 0xCC));
            aci_lookup.Add(134, System.Windows.Media.Color.FromRgb(0x00, 0x99, 0x99));
            aci_lookup.Add(135, System.Windows.Media.Color.FromRgb(0x4C, 0x99, 0x99));
            aci_lookup.Add(136, System.Windows.Media.Color.FromRgb(0x00, 0x7F, 0x7F));
            aci_lookup.Add(137, System.Windows.Media.Color.FromRgb(0x3F, 0x7F, 0x7F));
            aci_lookup.Add(138, System.Windows.Media.Color.FromRgb(0x00, 0x4C, 0x4C));
            aci_lookup.Add(139, System.Windows.Media.Color.FromRgb(0x26, 0x4C, 0x4C));
            aci_lookup.Add(140, System.Windows.Media.Color.FromRgb(0x00, 0xBF, 0xFF));
            aci_lookup.Add(141, System.Windows.Media.Color.FromRgb(0x7F, 0xDF, 0xFF));
            aci_lookup.Add(142, System.Windows.Media.Color.FromRgb(0x00, 0x99, 0xCC));
            aci_lookup.Add(143, System.Windows.Media.Color.FromRgb(0x66, 0xB2, 0xCC));
            aci_lookup.Add(144, System.Windows.Media.Color.FromRgb(0x00, 0x72, 0x99));
            aci_lookup.Add(145, System.Windows.Media.Color.FromRgb(0x4C, 0x85, 0x99));
            aci_lookup.Add(146, System.Windows.Media.Color.FromRgb(0x00, 0x5F, 0x7F));
            aci_lookup.Add(147, System.Windows.Media.Color.FromRgb(0x3F, 0x6F, 0x7F));
            aci_lookup.Add(148, System.Windows.Media.Color.FromRgb(0x00, 0x39, 0x4C));
            aci_lookup.Add(149, System.Windows.Media.Color.FromRgb(0x26, 0x42, 0x4C));
            aci_lookup.Add(150, System.Windows.Media.Color.FromRgb(0x00, 0x7F, 0xFF));
            aci_lookup.Add(151, System.Windows.Media.Color.FromRgb(0x7F, 0xBF, 0xFF));
            aci_lookup.Add(152, System.Windows.Media.Color.FromRgb(0x00, 0x66, 0xCC));
            aci_lookup.Add(153, System.Windows.Media.Color.FromRgb(0x66, 0x99, 0xCC));
            aci_lookup.Add(154, System.Windows.Media.Color.FromRgb(0x00, 0x4C, 0x99));
            aci_lookup.Add(155, System.Windows.Media.Color.FromRgb(0x4C, 0x72, 0x99));
            aci_lookup.Add(156, System.Windows.Media.Color.FromRgb(0x00, 0x3F, 0x7F));
            aci_lookup.Add(157, System.Windows.Media.Color.FromRgb(0x3F, 0x5F, 0x7F));
            aci_lookup.Add(158, System.Windows.Media.Color.FromRgb(0x00, 0x26, 0x4C));
            aci_lookup.Add(159, System.Windows.Media.Color.FromRgb(0x26, 0x39, 0x4C));
            aci_lookup.Add(160, System.Windows.Media.Color.FromRgb(0x00, 0x3F, 0xFF));
            aci_lookup.Add(161, System.Windows.Media.Color.FromRgb(0x7F, 0x9F, 0xFF));
            aci_lookup.Add(162, System.Windows.Media.Color.FromRgb(0x00, 0x33, 0xCC));
            aci_lookup.Add(163, System.Windows.Media.Color.FromRgb(0x66, 0x7F, 0xCC));
            aci_lookup.Add(164, System.Windows.Media.Color.FromRgb(0x00, 0x26, 0x99));
            aci_lookup.Add(165, System.Windows.Media.Color.FromRgb(0x4C, 0x5F, 0x99));
            aci_lookup.Add(166, System.Windows.Media.Color.FromRgb(0x00, 0x1F, 0x7F));
            aci_lookup.Add(167, System.Windows.Media.Color.FromRgb(0x3F, 0x4F, 0x7F));
            aci_lookup.Add(168, System.Windows.Media.Color.FromRgb(0x00, 0x13, 0x4C));
            aci_lookup.Add(169, System.Windows.Media.Color.FromRgb(0x26, 0x2F, 0x4C));
            aci_lookup.Add(170, System.Windows.Media.Color.FromRgb(0x00, 0x00, 0xFF));
            aci_lookup.Add(171, System.Windows.Media.Color.FromRgb(0x7F, 0x7F, 0xFF));
            aci_lookup.Add(172, System.Windows.Media.Color.FromRgb(0x00, 0x00, 0xCC));
            aci_lookup.Add(173, System.Windows.Media.Color.FromRgb(0x66, 0x66, 0xCC));
            aci_lookup.Add(174, System.Windows.Media.Color.FromRgb(0x00, 0x00, 0x99));
            aci_lookup.Add(175, System.Windows.Media.Color.FromRgb(0x4C, 0x4C, 0x99));
            aci_lookup.Add(176, System.Windows.Media.Color.FromRgb(0x00, 0x00, 0x7F));
            aci_lookup.Add(177, System.Windows.Media.Color.FromRgb(0x3F, 0x3F, 0x7F));
            aci_lookup.Add(178, System.Windows.Media.Color.FromRgb(0x00, 0x00, 0x4C));
            aci_lookup.Add(179, System.Windows.Media.Color.FromRgb(0x26, 0x26, 0x4C));
            aci_lookup.Add(180, System.Windows.Media.Color.FromRgb(0x3F, 0x00, 0xFF));
            aci_lookup.Add(181, System.Windows.Media.Color.FromRgb(0x9F, 0x7F, 0xFF));
            aci_lookup.Add(182, System.Windows.Media.Color.FromRgb(0x33, 0x00, 0xCC));
            aci_lookup.Add(183, System.Windows.Media.Color.FromRgb(0x7F, 0x66, 0xCC));
            aci_lookup.Add(184, System.Windows.Media.Color.FromRgb(0x26, 0x00, 0x99));
            aci_lookup.Add(185, System.Windows.Media.Color.FromRgb(0x5F, 0x4C, 0x99));
            aci_lookup.Add(186, System.Windows.Media.Color.FromRgb(0x1F, 0x00, 0x7F));
            aci_lookup.Add(187, System.Windows.Media.Color.FromRgb(0x4F, 0x3F, 0x7F));
            aci_lookup.Add(188, System.Windows.Media.Color.FromRgb(0x13, 0x00, 0x4C));
            aci_lookup.Add(189, System.Windows.Media.Color.FromRgb(0x2F, 0x26, 0x4C));
            aci_lookup.Add(190, System.Windows.Media.Color.FromRgb(0x7F, 0x00, 0xFF));
            aci_lookup.Add(191, System.Windows.Media.Color.FromRgb(0xBF, 0x7F, 0xFF));
            aci_lookup.Add(192, System.Windows.Media.Color.FromRgb(0x66, 0x00, 0xCC));
            aci_lookup.Add(193, System.Windows.Media.Color.FromRgb(0x99, 0x66, 0xCC));
            aci_lookup.Add(194, System.Windows.Media.Color.FromRgb(0x4C, 0x00, 0x99));
            aci_lookup.Add(195, System.Windows.Media.Color.FromRgb(0x72, 0x4C, 0x99));
            aci_lookup.Add(196, System.Windows.Media.Color.FromRgb(0x3F, 0x00, 0x7F));
            aci_lookup.Add(197, System.Windows.Media.Color.FromRgb(0x5F, 0x3F, 0x7F));
            aci_lookup.Add(198, System.Windows.Media.Color.FromRgb(0x26, 0x00, 0x4C));
            aci_lookup.Add(199, System.Windows.Media.Color.FromRgb(0x39, 0x26, 0x4C));
            aci_lookup.Add(200, System.Windows.Media.Color.FromRgb(0xBF, 0x00, 0xFF));
            aci_lookup.Add(201, System.Windows.Media.Color.FromRgb(0xDF, 0x7F, 0xFF));
            aci_lookup.Add(202, System.Windows.Media.Color.FromRgb(0x99, 0x00, 0xCC));
            aci_lookup.Add(203, System.Windows.Media.Color.FromRgb(0xB2, 0x66, 0xCC));
            aci_lookup.Add(204, System.Windows.Media.Color.FromRgb(0x72, 0x00, 0x99));
            aci_lookup.Add(205, System.Windows.Media.Color.FromRgb(0x85, 0x4C, 0x99));
            aci_lookup.Add(206, System.Windows.Media.Color.FromRgb(0x5F, 0x00, 0x7F));
            aci_lookup.Add(207, System.Windows.Media.Color.FromRgb(0x6F, 0x3F, 0x7F));
            aci_lookup.Add(208, System.Windows.Media.Color.FromRgb(0x39, 0x00, 0x4C));
            aci_lookup.Add(209, System.Windows.Media.Color.FromRgb(0x42, 0x26, 0x4C));
            aci_lookup.Add(210, System.Windows.Media.Color.FromRgb(0xFF, 0x00, 0xFF));
            aci_lookup.Add(211, System.Windows.Media.Color.FromRgb(0xFF, 0x7F, 0xFF));
            aci_lookup.Add(212, System.Windows.Media.Color.FromRgb(0xCC, 0x00, 0xCC));
            aci_lookup.Add(213, System.Windows.Media.Color.FromRgb(0xCC, 0x66, 0xCC));
            aci_lookup.Add(214, System.Windows.Media.Color.FromRgb(0x99, 0x00, 0x99));
            aci_lookup.Add(215, System.Windows.Media.Color.FromRgb(0x99, 0x4C, 0x99));
            aci_lookup.Add(216, System.Windows.Media.Color.FromRgb(0x7F, 0x00, 0x7F));
            aci_lookup.Add(217, System.Windows.Media.Color.FromRgb(0x7F, 0x3F, 0x7F));
            aci_lookup.Add(218, System.Windows.Media.Color.FromRgb(0x4C, 0x00, 0x4C));
            aci_lookup.Add(219, System.Windows.Media.Color.FromRgb(0x4C, 0x26, 0x4C));
            aci_lookup.Add(220, System.Windows.Media.Color.FromRgb(0xFF, 0x00, 0xBF));
            aci_lookup.Add(221, System.Windows.Media.Color.FromRgb(0xFF, 0x7F, 0xDF));
            aci_lookup.Add(222, System.Windows.Media.Color.FromRgb(0xCC, 0x00, 0x99));
            aci_lookup.Add(223, System.Windows.Media.Color.FromRgb(0xCC, 0x66, 0xB2));
            aci_lookup.Add(224, System.Windows.Media.Color.FromRgb(0x99, 0x00, 0x72));
            aci_lookup.Add(225, System.Windows.Media.Color.FromRgb(0x99, 0x4C, 0x85));
            aci_lookup.Add(226, System.Windows.Media.Color.FromRgb(0x7F, 0x00, 0x5F));
            aci_lookup.Add(227, System.Windows.Media.Color.FromRgb(0x7F, 0x3F, 0x6F));
            aci_lookup.Add(228, System.Windows.Media.Color.FromRgb(0x4C, 0x00, 0x39));
            aci_lookup.Add(229, System.Windows.Media.Color.FromRgb(0x4C, 0x26, 0x42));
            aci_lookup.Add(230, System.Windows.Media.Color.FromRgb(0xFF, 0x00, 0x7F));
            aci_lookup.Add(231, System.Windows.Media.Color.FromRgb(0xFF, 0x7F, 0xBF));
            aci_lookup.Add(232, System.Windows.Media.Color.FromRgb(0xCC, 0x00, 0x66));
            aci_lookup.Add(233, System.Windows.Media.Color.FromRgb(0xCC, 0x66, 0x99));
            aci_lookup.Add(234, System.Windows.Media.Color.FromRgb(0x99, 0x00, 0x4C));
            aci_lookup.Add(235, System.Windows.Media.Color.FromRgb(0x99, 0x4C, 0x72));
            aci_lookup.Add(236, System.Windows.Media.Color.FromRgb(0x7F, 0x00, 0x3F));
            aci_lookup.Add(237, System.Windows.Media.Color.FromRgb(0x7F, 0x3F, 0x5F));
            aci_lookup.Add(238, System.Windows.Media.Color.FromRgb(0x4C, 0x00, 0x26));
            aci_lookup.Add(239, System.Windows.Media.Color.FromRgb(0x4C, 0x26, 0x39));
            aci_lookup.Add(240, System.Windows.Media.Color.FromRgb(0xFF, 0x00, 0x3F));
            aci_lookup.Add(241, System.Windows.Media.Color.FromRgb(0xFF, 0x7F, 0x9F));
            aci_lookup.Add(242, System.Windows.Media.Color.FromRgb(0xCC, 0x00, 0x33));
            aci_lookup.Add(243, System.Windows.Media.Color.FromRgb(0xCC, 0x66, 0x7F));
            aci_lookup.Add(244, System.Windows.Media.Color.FromRgb(0x99, 0x00, 0x26));
            aci_lookup.Add(245, System.Windows.Media.Color.FromRgb(0x99, 0x4C, 0x5F));
            aci_lookup.Add(246, System.Windows.Media.Color.FromRgb(0x7F, 0x00, 0x1F));
            aci_lookup.Add(247, System.Windows.Media.Color.FromRgb(0x7F, 0x3F, 0x4F));
            aci_lookup.Add(248, System.Windows.Media.Color.FromRgb(0x4C, 0x00, 0x13));
            aci_lookup.Add(249, System.Windows.Media.Color.FromRgb(0x4C, 0x26, 0x2F));
            // Dictionary.Add throws ArgumentException on a repeated key. Any new or edited row
            // must use a key that is not already present, or the whole method fails on every call.
            aci_lookup.Add(250, System.Windows.Media.Color.FromRgb(0x33, 0x33, 0x33));
            aci_lookup.Add(251, System.Windows.Media.Color.FromRgb(0x5B, 0x5B, 0x5B));
            aci_lookup.Add(252, System.Windows.Media.Color.FromRgb(0x84, 0x84, 0x84));
            aci_lookup.Add(253, System.Windows.Media.Color.FromRgb(0xAD, 0xAD, 0xAD));
            aci_lookup.Add(254, System.Windows.Media.Color.FromRgb(0xD6, 0xD6, 0xD6));
            aci_lookup.Add(255, System.Windows.Media.Color.FromRgb(0xFF, 0xFF, 0xFF));
            // The caller receives the only reference to this instance, so nothing here observes
            // later changes to it.
            return aci_lookup;
        }

        /// <summary>
        /// Builds a label from the index, adding the name of the first Colors property whose value
        /// is close to col. The index is used only as text and is never checked against col, so a
        /// caller can pass a pair that does not match the table without any error. The method
        /// reflects over the Colors properties on every call and caches nothing.
        /// </summary>
        public static string GetColorName(System.Windows.Media.Color col, short index)
        {
            // This default is the whole result when no named color matches; index 5 with no match
            // gives "Index 5". Negative values format with their sign.
            string def_name = $"Index {index}";
            // Colors exposes only static Color properties, so GetValue(null) with no target object
            // works and the unboxing cast succeeds. Color.AreClose compares all four channels,
            // alpha included, within a small floating-point tolerance, rather than requiring exact
            // byte equality. An opaque input can therefore never match Transparent, whose alpha is
            // 0. When several named properties hold the same value, FirstOrDefault takes the first
            // in the order GetProperties returns them, and that order is not specified, so the
            // chosen name can differ between runtimes.
            PropertyInfo prop = typeof(System.Windows.Media.Colors).GetProperties().FirstOrDefault(p => System.Windows.Media.Color.AreClose((System.Windows.Media.Color) p.GetValue(null), col));
            // A null prop means no named color matched, and only the plain index text is returned.
            // Otherwise the property name is added in parentheses; index 12 matching a property
            // named X gives "Index 12 (X)".
            return prop != null ? def_name + $" ({prop.Name})" : def_name;
        }
    }

    /// <summary>
    /// A plain container that binds a label to a color. It implements no change notification, so a
    /// UI binding that has already read SampleBrush or HexValue is not told when Color or ColorName
    /// is set later.
    /// </summary>
    public class ColorInfo
    {
        /// <summary>
        /// Any string is accepted, including null or empty; nothing here checks it.
        /// </summary>
        public string ColorName { get; set; }
        /// <summary>
        /// Both derived properties below read this value at access time, so setting it changes what
        /// they return on their next read.
        /// </summary>
        public System.Windows.Media.Color Color { get; set; }
        /// <summary>
        /// Each read creates a new, unfrozen SolidColorBrush from the current Color. Repeated reads
        /// never return the same instance, and a brush that was handed out earlier does not follow
        /// later changes to Color.
        /// </summary>
        public SolidColorBrush SampleBrush => new SolidColorBrush(Color);
        /// <summary>
        /// Color.ToString gives the WPF hex form with alpha first. For FromRgb(0x12, 0x34, 0x56)
        /// the result is "#FF123456", so colors from the lookup table always start with "#FF".
        /// </summary>
        public string HexValue => Color.ToString();
        /// <summary>
        /// Both values are stored as given with no validation or conversion. A Color is a value
        /// type, so this object keeps its own copy of it.
        /// </summary>
        public ColorInfo(string color_name, System.Windows.Media.Color color)
        {
            // Assigned through the public setter, so a subclass cannot intercept it, because the
            // property is not virtual.
            ColorName = color_name;
            Color = color;
        }
    }
}
