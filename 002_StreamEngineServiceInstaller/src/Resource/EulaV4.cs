/*
 * Builds the full text of an end user license agreement as one string, assembled from private
 * static methods that each return one section. GetContent joins thirteen sections in a fixed
 * order, with a blank-line separator between each pair and a single line break at the end, so
 * section order is set only by that one expression. Every line break, within sections and between
 * them, comes from one helper and so uses the same character pair. No state is kept; each call
 * rebuilds the string from literals.
 */
namespace StreamEngineService_Installer.Resource
{
    /// <summary>
    /// Holds no fields; all members are static and only GetContent is reachable from outside, so
    /// callers see the agreement as one finished string rather than separate sections.
    /// </summary>
    internal class EulaV4
    {
        /// <summary>
        /// Returns the same text on every call, because each part is a constant literal joined by
        /// the helpers below.
        /// </summary>
        public static string GetContent()
        {
            // Thirteen sections give twelve DoubleLineFeed separators of four characters each, 48
            // characters, plus a final two-character LineFeed: 50 break characters beyond those
            // inside the sections. Adding or moving a section means editing this expression and
            // keeping one separator between each pair.
            return Title() + DoubleLineFeed() + Opening() + DoubleLineFeed() + EndUser() + DoubleLineFeed() + QualifiedEndUser() + DoubleLineFeed() + Files() + DoubleLineFeed() + GrantOfLicense() + DoubleLineFeed() + Ownership() + DoubleLineFeed() + Terms() + DoubleLineFeed() + Warranty() + DoubleLineFeed() + Liability() + DoubleLineFeed() + Compliance() + DoubleLineFeed() + Font() + DoubleLineFeed() + Library() + LineFeed();
        }

        /// <summary>
        /// Every line break in the text comes from here, so changing the returned pair changes all
        /// breaks at once. The pair is a line feed followed by a carriage return, so Terms, for
        /// example, yields "*TERM", then '\n' and '\r', then its body.
        /// </summary>
        private static string LineFeed()
        {
            return "\n\r";
        }

        /// <summary>
        /// Two breaks in a row form the four-character blank line used between sections and between
        /// paragraphs inside Warranty and Compliance.
        /// </summary>
        private static string DoubleLineFeed()
        {
            return LineFeed() + LineFeed();
        }

        private static string Title()
        {
            return "End User License Agreement";
        }

        /// <summary>
        /// Follows the title directly and, like the title, has no asterisk heading, unlike every
        /// section after it.
        /// </summary>
        private static string Opening()
        {
            return "This agreement is a legal agreement between you, the End User or Qualified End User, and DorteRo Technologies, Inc. (\"DorteRo\").Do not install or use the Files until you have read and accepted all of the license terms. By installing or using this Software and/or Files, you accept the terms and conditions of this license agreement";
        }

        /// <summary>
        /// Sets the shape the later sections share: an asterisk heading, one line break, then the
        /// body, with no trailing break because GetContent supplies the separator.
        /// </summary>
        private static string EndUser()
        {
            return "*End User" + LineFeed() +
                   "End User means the person who purchases DorteRo products distributed with a diskette containing the Software.";
        }

        private static string QualifiedEndUser()
        {
            return "*Qualified End User" + LineFeed() +
                   "For the purpose of update or upgrade, End User who purchases DorteRo product which includes hardware and Software can download and use the Files provided in DorteRo Website.";
        }

        private static string Files()
        {
            return "*Files" + LineFeed() +
                   "Any File including without limitation AP, drivers and documentations as well as any future versions, improvements, developments, programming fixes, updates and upgrades thereof, provided in the DorteRo Website for Qualified End User.";
        }

        private static string GrantOfLicense()
        {
            return "*GRANT OF LICENSE" + LineFeed() + "DorteRo, as licensor, grants to you the licensee, a non-exclusive right to install and use the Software and/or Files in accordance with the terms contained in this license. ";
        }

        private static string Ownership()
        {
            return "*OWNERSHIP OF SOFTWARE/ FILES" + LineFeed() +
                   "DorteRo retains the copyright, title and ownership of the Software and/or Files. Use of the Software and/or Files is subject to the copyright laws of Taiwan and the competent laws. Use of any of the Software and/or Files in any manner that would violate the copyright laws of Taiwan and the country in which you are using the Software and/or Files is expressly forbidden. Further preproduction or redistribution of any Software and/or Files is expressly prohibited, unless such preproduction or redistribution is expressly permitted by the license agreement accompanying or included with such Files.";
        }

        private static string Terms()
        {
            return "*TERM" + LineFeed() +
                   "This License shall continue for as long as you use the Software and Files, except that it will terminate if you fail to comply with any term or condition of this Agreement. ";
        }

        /// <summary>
        /// Joins four paragraphs with DoubleLineFeed inside the section, so these blank lines look
        /// the same as those between sections; only an asterisk heading marks where a new section
        /// starts.
        /// </summary>
        private static string Warranty()
        {
            return "*LIMITED WARRANTY" + LineFeed() +
                   "DorteRo warrants the media on which the Software is furnished to be free of defects in material and workmanship, under normal use, for a period of ninety (90) days following the date of delivery to you. If there is defect in the media, it will be replaced free of charge." +
                   DoubleLineFeed() +
                   "DorteRo's entire and exclusive liability and remedy shall be limited to either, at DorteRo's option, repair or replacement of the Software that does not meet DorteRo's limited warranty or refund of the fee you paid for the product with a dated proof of purchase." +
                   DoubleLineFeed() +
                   "DorteRo and its suppliers do not and can not warrant the performance or results you may obtain by using the Software or the accompanying items. The foregoing states the sole and exclusive remedy for DorteRo's and its suppliers' breach of warranty. Except for the expressed warranty set forth above, DorteRo grants no other warranties as to non-infringement or third party rights, merchantability, or fitness for any particular purpose. No oral or written information or advice given by DorteRo, its resellers, agents, or employees shall create a warranty." +
                   DoubleLineFeed() +
                   "DorteRo dose not warrant the Files provided in the DorteRo Website. All Files available for download from the website are provided \"AS IS\" in connection with the Files, DorteRo makes no warranties of merchantability, fitness for a particular purpose, of title or of non-infringement of third party rights. Use of the Files is deeded acceptance of these terms.";
        }

        private static string Liability()
        {
            return "*LIMITATION OF LIABILITY" + LineFeed() +
                   "In no event will DorteRo be liable for any damages, including any loss of profits, or other incidental or consequential damages, arising out of your use or inability to use the Software or written material, even if DorteRo has been advised of the possibility of such damages.";
        }

        private static string Compliance()
        {
            // Splits into two paragraphs with the same blank-line separator used between sections,
            // so the second paragraph reads as part of this section only because no new heading
            // precedes it.
            return "*EXPORT COMPLIANCE" + LineFeed() +
                   "You agree not to use or otherwise export or reexport, directly or indirectly, the Software and/or Files except as authorized by Taiwan law and the competent laws of the jurisdiction that Software and/or Files was obtained. The Software and/or Files may not be exported or reexported (i) to any U.S. embargoed country (currently Cuba, Iran, Libya, North Korea, Sudan and Syria) or (ii) to an end-user or end-use prohibited by Taiwan law or the laws of the jurisdiction that the Files was obtained. By downloading or using the Software and/or Files, you represent and warrant that you are not located in, under the control of, or a national or resident of any such country and are not a prohibited end-user or engaged in a prohibited end-use. " +
                   DoubleLineFeed() +
                   "DorteRo SDK is a software development kit only, and any third party libraries/components/applications/user interface/utilities (collectively referred to as \"Third Party Code\") you may need when using DorteRo SDK for your development, it is your responsibility to comply with Third Party Code restrictions and licensing requirements. You are required to procure license(s) from one or more third parties that may hold intellectual property rights applicable to any media decoding, encoding or transcoding technology (such as, for example, through use of an audio or video codec) and/or digital rights management capabilities of the Materials, if any.";
        }

        private static string Font()
        {
            return "*FONT" + LineFeed() +
                   "This font(Google fonts: Roboto) is licensed under the Apache License, Version 2.0. Please refer to the below link: Apache License, Version 2.0";
        }

        /// <summary>
        /// Comes last in GetContent, which appends a single LineFeed after it rather than a
        /// separator, so the text ends in one line break.
        /// </summary>
        private static string Library()
        {
            return "*LIBRARY LINK" + LineFeed() +
                   "To make this software work, it must be linked to the QT library, which is available under the GNU Lesser General Public License version 3.";
        }
    }
}
