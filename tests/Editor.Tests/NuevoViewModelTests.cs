/*
 * Checks that the web-player settings page edits the value bundle it receives on init and passes
 * each edit to its native owner as a validity request. The page takes the owner's corrected
 * answers and hands the same bundle back when asked. The nested class records the requests as text
 * and raises the owner's events on demand, so the test plays both sides of the exchange.
 */
using System;
using System.Collections.Generic;
using ObsaDex.SelnozoStudio.Editor.ViewModel;
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorInterfaces;
using Xunit;

namespace Editor.Tests
{
    public class NuevoViewModelTests
    {
        // The web-player settings of the native side: records the requests, and the test raises
        // its answers.
        private class FakeNuevo : INuevo
        {
            /// <summary>
            /// Each request method adds a line such as "bitrate L1b" that the test looks for.
            /// </summary>
            public readonly List<string> Requests = new List<string>();
            /// <summary>
            /// Set by BundleUIUpdate, the call the page makes when the owner asks for its values.
            /// </summary>
            public NuevoValueBundle Returned;

            public event EventHandler<InitNuevoUIEventArgs> InitNuevoUI;
            public event EventHandler<RequestNuevoUIUpdateEventArgs> RequestNuevoUIUpdate;
            public event EventHandler<UpdateValidDimensionsEventArgs> UpdateValidDimensions;
            public event EventHandler<UpdateValidBitrateEventArgs> UpdateValidBitrate;
            public event EventHandler<UpdateValidDimensionsEventArgs> UpdateValidEmbedDimensions;
            public event EventHandler<UpdateCaptionBarAreaProportionEventArgs> UpdateCaptionBarAreaProportion;
            public event EventHandler<UpdateControllerHeightEventArgs> UpdateControllerHeight;

            public void Init(NuevoValueBundle values)
            {
                // The events are raised without a null check, so a page must subscribe before
                // Init, AskForValues or the answer methods are called.
                InitNuevoUI(this, new InitNuevoUIEventArgs { ValueBundle = values, RestrictionBundle = new NuevoRestrictionBundle() });
            }

            public void AskForValues() { RequestNuevoUIUpdate(this, new RequestNuevoUIUpdateEventArgs()); }

            public void AnswerDimensions(int width, int height)
            {
                UpdateValidDimensions(this, new UpdateValidDimensionsEventArgs { ValidWidth = width, ValidHeight = height });
            }

            public void AnswerBitrate(int bitrate) { UpdateValidBitrate(this, new UpdateValidBitrateEventArgs { ValidBitrate = bitrate }); }

            public void BundleUIUpdate(NuevoValueBundle bundle) { Returned = bundle; }
            /// <summary>
            /// Always allows a level switch, so a level change on the page goes through.
            /// </summary>
            public bool CanSwitchToH264Level(H264Level eLevel, int nWidth, int nHeight, int nFrameRate, int nBitrate) { return true; }
            public void RequestValidDimensions(H264Level eLevel, int nWidth, int nHeight, int nFrameRate) { Requests.Add("dimensions " + eLevel + " " + nWidth + "x" + nHeight); }
            public void RequestValidBitrate(H264Level eLevel) { Requests.Add("bitrate " + eLevel); }
            public void RequestValidEmbedDimensions(int videoWidth, int videoHeight) { Requests.Add("embed " + videoWidth + "x" + videoHeight); }
            public void RequestCaptionAreaProportion(int videoWidth, int videoHeight) { }
            public void RequestControllerHeight(NuevoOutputTheme eTheme) { Requests.Add("controller " + eTheme); }
            public string BrowseForImageFile() { return null; }
        }

        [Fact]
        public void PageEditsTheBundleItIsGivenThroughTheChecksOfItsOwner()
        {
            var nuevo = new FakeNuevo();
            var page = new NuevoViewModel(nuevo);
            var values = new NuevoValueBundle { VideoWidth = 640, VideoHeight = 480, EncodingLevel = H264Level.L31 };
            nuevo.Init(values);
            // Level L31 is shown as 3.1.
            Assert.Equal("3.1", page.EncodeLevel.DisplayName);

            // A width of 801 is not taken directly. The page asks the owner for valid dimensions
            // at the current level and height, and then takes the answer of 800.
            page.VideoWidth = 801;
            Assert.Contains("dimensions L31 801x480", nuevo.Requests);
            nuevo.AnswerDimensions(800, 480);
            Assert.Equal(800, page.VideoWidth);

            // Switching the level asks the owner for a valid bitrate at the new level; the answer
            // of 128 lands in the bundle.
            page.EncodeLevel = System.Linq.Enumerable.First(page.EncodeLevels, level => level.Level == H264Level.L1b);
            Assert.Equal("1b", page.EncodeLevel.DisplayName);
            Assert.Contains("bitrate L1b", nuevo.Requests);
            nuevo.AnswerBitrate(128);

            nuevo.AskForValues();
            // The page returns the same bundle object it was given, edited in place.
            Assert.Same(values, nuevo.Returned);
            Assert.Equal(800, nuevo.Returned.VideoWidth);
            Assert.Equal(H264Level.L1b, nuevo.Returned.EncodingLevel);
            Assert.Equal(128, nuevo.Returned.VideoBitrate);
        }
    }
}
