/*
 * Renders a settings page for one riding session. It has selectors for bike, player profile,
 * weather condition, track, temperature, wind speed, wind direction and a deformation multiplier,
 * plus a header that repeats the chosen bike and track. Each control is two-way bound to a private
 * property: a browser event writes the property and the whole tree is rebuilt from
 * BuildRenderTree. The header looks up names and the image by the selected keys, so every bike or
 * track option value must exist as a key in those dictionaries. Temperature and deformation are
 * shown converted from stored integers; the best-lap text and tab are fixed markup.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace MxBikesLauncher.Components.Pages
{
    [Route("/game")]
    public class Game : ComponentBase
    {
        /// <summary>
        /// Builds the page as one flat run of open, attribute, content and close calls, where
        /// nesting comes only from the order of Open and Close. Each literal sequence number marks
        /// a fixed position in the code so the renderer can diff one render against the next, so
        /// the numbers must stay constant per position rather than be computed.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // The static heading, stylesheet links and script includes go out as one raw markup
            // block; it holds no bound values, so diffing never has to revisit it.
            __builder.AddMarkupContent(0, "<h3>Game</h3>\r\n\r\n<link rel=\"stylesheet\" href=\"css/GameStyle.css\">\r\n<link rel=\"stylesheet\" href=\"css/LoaderStyle.css\">\r\n\r\n\r\n<script src=\"https://cdn.jsdelivr.net/npm/sweetalert2@11\"></script>\r\n<script src=\"https://cdn.jsdelivr.net/gh/fcmam5/nightly.js@v1.0/dist/nightly.min.js\"></script>\r\n\r\n");
            // Outer container div, closed by the last CloseElement in this method; everything
            // below sits inside it.
            __builder.OpenElement(1, "div");
            __builder.AddAttribute(2, "class", "container");
            // Header row, with the bike summary on the left and the setting controls on the right.
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "header");
            __builder.OpenElement(5, "div");
            __builder.AddAttribute(6, "class", "header-left");
            __builder.OpenElement(7, "img");
            // Image source and alt text are looked up by the current bike key. A key missing from
            // either dictionary makes the indexer throw KeyNotFoundException and the render fails,
            // so select values and dictionary keys must stay in step.
            __builder.AddAttribute(8, "src", BikeImages[SelectedBike]);
            __builder.AddAttribute(9, "alt", BikeNames[SelectedBike]);
            __builder.CloseElement();
            __builder.AddMarkupContent(10, "\r\n            ");
            __builder.OpenElement(11, "div");
            __builder.OpenElement(12, "h2");
            __builder.AddContent(13, BikeNames[SelectedBike]);
            __builder.CloseElement();
            __builder.AddMarkupContent(14, "\r\n                ");
            __builder.OpenElement(15, "p");
            // Track title comes from TrackNames by SelectedTrack, under the same key rule; the
            // default "motocross-green" shows "Green Hills".
            __builder.AddContent(16, TrackNames[SelectedTrack]);
            __builder.CloseElement();
            __builder.AddMarkupContent(17, "\r\n                ");
            __builder.OpenElement(18, "p");
            __builder.AddMarkupContent(19, "\r\n                    Bike:\r\n                    ");
            // Bike select with four category optgroups of three options each; the option values
            // are the keys into BikeNames and BikeImages.
            __builder.OpenElement(20, "select");
            // The current property value is formatted into the value attribute so the browser
            // selects the matching option.
            __builder.AddAttribute(21, "value", BindConverter.FormatValue(SelectedBike));
            // On change, the binder writes the chosen option string into SelectedBike; the
            // component then re-renders and the header image and name follow the new key.
            __builder.AddAttribute<ChangeEventArgs>(22, "onchange", EventCallback.Factory.CreateBinder(this, __value => SelectedBike = __value, SelectedBike));
            // Marks value as the attribute this event updates, so the next diff treats the
            // browser's current value as already applied instead of resetting it.
            __builder.SetUpdatesAttributeName("value");
            __builder.OpenElement(23, "optgroup");
            __builder.AddAttribute(24, "label", "Motocross");
            __builder.OpenElement(25, "option");
            __builder.AddAttribute(26, "value", "motocross-yamaha");
            __builder.AddContent(27, "Yamaha YZ250F");
            __builder.CloseElement();
            __builder.AddMarkupContent(28, "\r\n                            ");
            __builder.OpenElement(29, "option");
            __builder.AddAttribute(30, "value", "motocross-kawasaki");
            __builder.AddContent(31, "Kawasaki KX450");
            __builder.CloseElement();
            __builder.AddMarkupContent(32, "\r\n                            ");
            __builder.OpenElement(33, "option");
            __builder.AddAttribute(34, "value", "motocross-honda");
            __builder.AddContent(35, "Honda CRF250R");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(36, "\r\n                        ");
            __builder.OpenElement(37, "optgroup");
            __builder.AddAttribute(38, "label", "Supermoto");
            __builder.OpenElement(39, "option");
            __builder.AddAttribute(40, "value", "supermoto-ktm");
            __builder.AddContent(41, "KTM 450 SMR");
            __builder.CloseElement();
            __builder.AddMarkupContent(42, "\r\n                            ");
            __builder.OpenElement(43, "option");
            __builder.AddAttribute(44, "value", "supermoto-husqvarna");
            __builder.AddContent(45, "Husqvarna FS 450");
            __builder.CloseElement();
            __builder.AddMarkupContent(46, "\r\n                            ");
            __builder.OpenElement(47, "option");
            __builder.AddAttribute(48, "value", "supermoto-aprilia");
            __builder.AddContent(49, "Aprilia SXV 550");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(50, "\r\n                        ");
            __builder.OpenElement(51, "optgroup");
            __builder.AddAttribute(52, "label", "Enduro");
            __builder.OpenElement(53, "option");
            __builder.AddAttribute(54, "value", "enduro-beta");
            __builder.AddContent(55, "Beta RR 300");
            __builder.CloseElement();
            __builder.AddMarkupContent(56, "\r\n                            ");
            __builder.OpenElement(57, "option");
            __builder.AddAttribute(58, "value", "enduro-sherco");
            __builder.AddContent(59, "Sherco 300 SEF");
            __builder.CloseElement();
            __builder.AddMarkupContent(60, "\r\n                            ");
            __builder.OpenElement(61, "option");
            __builder.AddAttribute(62, "value", "enduro-gasgas");
            __builder.AddContent(63, "GasGas EC 350F");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(64, "\r\n                        ");
            __builder.OpenElement(65, "optgroup");
            __builder.AddAttribute(66, "label", "Supercross");
            __builder.OpenElement(67, "option");
            __builder.AddAttribute(68, "value", "supercross-suzuki");
            __builder.AddContent(69, "Suzuki RM-Z450");
            __builder.CloseElement();
            __builder.AddMarkupContent(70, "\r\n                            ");
            __builder.OpenElement(71, "option");
            __builder.AddAttribute(72, "value", "supercross-ktm-sx");
            __builder.AddContent(73, "KTM 450 SX-F");
            __builder.CloseElement();
            __builder.AddMarkupContent(74, "\r\n                            ");
            __builder.OpenElement(75, "option");
            __builder.AddAttribute(76, "value", "supercross-yamaha-sx");
            __builder.AddContent(77, "Yamaha YZ450F");
            __builder.CloseElement();
            __builder.CloseElement();
            // These four closes end, in order, the bike select, its paragraph, the name block and
            // the left header div.
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(78, "\r\n        ");
            // Right side of the header. Profile, condition, track, temperature, wind, direction
            // and deformation controls are each bound the same way as the bike select.
            __builder.OpenElement(79, "div");
            __builder.AddAttribute(80, "class", "header-right");
            __builder.OpenElement(81, "p");
            __builder.AddMarkupContent(82, "\r\n                Player Profile:\r\n                ");
            __builder.OpenElement(83, "select");
            __builder.AddAttribute(84, "value", BindConverter.FormatValue(SelectedProfile));
            // Writes the chosen profile string to SelectedProfile; outside this select, the value
            // is read only by OnValueChanged's log line.
            __builder.AddAttribute<ChangeEventArgs>(85, "onchange", EventCallback.Factory.CreateBinder(this, __value => SelectedProfile = __value, SelectedProfile));
            __builder.SetUpdatesAttributeName("value");
            __builder.OpenElement(86, "option");
            __builder.AddAttribute(87, "value", "player1");
            __builder.AddContent(88, "Player 1");
            __builder.CloseElement();
            __builder.AddMarkupContent(89, "\r\n                    ");
            __builder.OpenElement(90, "option");
            __builder.AddAttribute(91, "value", "player2");
            __builder.AddContent(92, "Player 2");
            __builder.CloseElement();
            __builder.AddMarkupContent(93, "\r\n                    ");
            __builder.OpenElement(94, "option");
            __builder.AddAttribute(95, "value", "guest");
            __builder.AddContent(96, "Guest");
            __builder.CloseElement();
            __builder.AddMarkupContent(97, "\r\n                    ");
            __builder.OpenElement(98, "option");
            __builder.AddAttribute(99, "value", "pro");
            __builder.AddContent(100, "Pro Racer");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(101, "\r\n            ");
            __builder.OpenElement(102, "p");
            __builder.AddMarkupContent(103, "\r\n                Condition:\r\n                ");
            __builder.OpenElement(104, "select");
            __builder.AddAttribute(105, "value", BindConverter.FormatValue(Condition));
            // Stores one of the option values "clear", "cloudy" or "rainy" in Condition.
            __builder.AddAttribute<ChangeEventArgs>(106, "onchange", EventCallback.Factory.CreateBinder(this, __value => Condition = __value, Condition));
            __builder.SetUpdatesAttributeName("value");
            __builder.OpenElement(107, "option");
            __builder.AddAttribute(108, "value", "clear");
            __builder.AddContent(109, "Clear");
            __builder.CloseElement();
            __builder.AddMarkupContent(110, "\r\n                    ");
            __builder.OpenElement(111, "option");
            __builder.AddAttribute(112, "value", "cloudy");
            __builder.AddContent(113, "Cloudy");
            __builder.CloseElement();
            __builder.AddMarkupContent(114, "\r\n                    ");
            __builder.OpenElement(115, "option");
            __builder.AddAttribute(116, "value", "rainy");
            __builder.AddContent(117, "Rainy");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(118, "\r\n            ");
            __builder.OpenElement(119, "p");
            __builder.AddMarkupContent(120, "\r\n                Track:\r\n                ");
            __builder.OpenElement(121, "select");
            __builder.AddAttribute(122, "value", BindConverter.FormatValue(SelectedTrack));
            // Track options use the same four categories as the bikes, but the two bindings are
            // independent: nothing ties the track's category to the bike's.
            __builder.AddAttribute<ChangeEventArgs>(123, "onchange", EventCallback.Factory.CreateBinder(this, __value => SelectedTrack = __value, SelectedTrack));
            __builder.SetUpdatesAttributeName("value");
            __builder.OpenElement(124, "optgroup");
            __builder.AddAttribute(125, "label", "Motocross");
            __builder.OpenElement(126, "option");
            __builder.AddAttribute(127, "value", "motocross-green");
            __builder.AddContent(128, "Green Hills");
            __builder.CloseElement();
            __builder.AddMarkupContent(129, "\r\n                        ");
            __builder.OpenElement(130, "option");
            __builder.AddAttribute(131, "value", "motocross-dusty");
            // Fahrenheit comes from integer Celsius. Temperature * 9 stays an int, and dividing by
            // 5.0 switches to double, so nothing is truncated. For 10 this gives 90 / 5.0 + 32 =
            // 50.0; for the slider maximum 38 it gives 68.4 + 32, shown as "100.4".
            __builder.AddContent(132, "Dusty Trails");
            __builder.CloseElement();
            __builder.AddMarkupContent(133, "\r\n                        ");
            __builder.OpenElement(134, "option");
            __builder.AddAttribute(135, "value", "motocross-muddy");
            __builder.AddContent(136, "Muddy Valley");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(137, "\r\n                    ");
            __builder.OpenElement(138, "optgroup");
            __builder.AddAttribute(139, "label", "Supermoto");
            __builder.OpenElement(140, "option");
            __builder.AddAttribute(141, "value", "supermoto-urban");
            __builder.AddContent(142, "Urban Circuit");
            __builder.CloseElement();
            __builder.AddMarkupContent(143, "\r\n                        ");
            __builder.OpenElement(144, "option");
            __builder.AddAttribute(145, "value", "supermoto-speedway");
            __builder.AddContent(146, "Speedway Arena");
            __builder.CloseElement();
            __builder.AddMarkupContent(147, "\r\n                        ");
            __builder.OpenElement(148, "option");
            __builder.AddAttribute(149, "value", "supermoto-tight");
            __builder.AddContent(150, "Tight Corners");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(151, "\r\n                    ");
            __builder.OpenElement(152, "optgroup");
            __builder.AddAttribute(153, "label", "Enduro");
            __builder.OpenElement(154, "option");
            __builder.AddAttribute(155, "value", "enduro-forest");
            __builder.AddContent(156, "Forest Path");
            __builder.CloseElement();
            __builder.AddMarkupContent(157, "\r\n                        ");
            __builder.OpenElement(158, "option");
            __builder.AddAttribute(159, "value", "enduro-mountain");
            __builder.AddContent(160, "Mountain Ridge");
            __builder.CloseElement();
            __builder.AddMarkupContent(161, "\r\n                        ");
            __builder.OpenElement(162, "option");
            __builder.AddAttribute(163, "value", "enduro-desert");
            __builder.AddContent(164, "Desert Sands");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(165, "\r\n                    ");
            __builder.OpenElement(166, "optgroup");
            __builder.AddAttribute(167, "label", "Supercross");
            __builder.OpenElement(168, "option");
            __builder.AddAttribute(169, "value", "supercross-stadium");
            __builder.AddContent(170, "Stadium Jump");
            __builder.CloseElement();
            __builder.AddMarkupContent(171, "\r\n                        ");
            __builder.OpenElement(172, "option");
            __builder.AddAttribute(173, "value", "supercross-indoor");
            __builder.AddContent(174, "Indoor Arena");
            __builder.CloseElement();
            __builder.AddMarkupContent(175, "\r\n                        ");
            __builder.OpenElement(176, "option");
            __builder.AddAttribute(177, "value", "supercross-extreme");
            __builder.AddContent(178, "Extreme Ramps");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(179, "\r\n            ");
            __builder.OpenElement(180, "p");
            __builder.AddMarkupContent(181, "\r\n                Temperature: ");
            __builder.AddContent(182, Temperature);
            __builder.AddMarkupContent(183, "°C / ");
            __builder.AddContent(184, (Temperature * 9 / 5.0 + 32).ToString("F1"));
            __builder.AddMarkupContent(185, "°F\r\n                <br>\r\n                ");
            __builder.OpenElement(186, "input");
            __builder.AddAttribute(187, "type", "range");
            __builder.AddAttribute(188, "class", "slider");
            // Range is 10 to 38 in whole degrees; the default Temperature of 10 sits at the
            // bottom.
            __builder.AddAttribute(189, "min", "10");
            __builder.AddAttribute(190, "max", "38");
            __builder.AddAttribute(191, "step", "1");
            __builder.AddAttribute(192, "value", BindConverter.FormatValue(Temperature));
            // oninput, unlike onchange, fires on every step while the thumb is dragged, so the
            // °C/°F readout updates live. The binder parses the slider string into an int before
            // assigning.
            __builder.AddAttribute<ChangeEventArgs>(193, "oninput", EventCallback.Factory.CreateBinder(this, __value => Temperature = __value, Temperature));
            __builder.SetUpdatesAttributeName("value");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(194, "\r\n            ");
            __builder.OpenElement(195, "p");
            __builder.AddMarkupContent(196, "\r\n                Wind: ");
            // Wind speed is shown in whole km/h with no unit conversion.
            __builder.AddContent(197, Wind);
            __builder.AddMarkupContent(198, " km/h\r\n                <br>\r\n                ");
            __builder.OpenElement(199, "input");
            __builder.AddAttribute(200, "type", "range");
            __builder.AddAttribute(201, "class", "slider");
            __builder.AddAttribute(202, "min", "0");
            // Allows 0 to 43 km/h; Wind starts at 0 because it has no initializer.
            __builder.AddAttribute(203, "max", "43");
            __builder.AddAttribute(204, "step", "1");
            __builder.AddAttribute(205, "value", BindConverter.FormatValue(Wind));
            __builder.AddAttribute<ChangeEventArgs>(206, "oninput", EventCallback.Factory.CreateBinder(this, __value => Wind = __value, Wind));
            __builder.SetUpdatesAttributeName("value");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(207, "\r\n            ");
            __builder.OpenElement(208, "p");
            __builder.AddMarkupContent(209, "\r\n                Wind Direction:\r\n                ");
            __builder.OpenElement(210, "select");
            // Eight compass points; the stored value is the lowercase option value such as
            // "northeast", not the displayed label.
            __builder.AddAttribute(211, "value", BindConverter.FormatValue(WindDirection));
            __builder.AddAttribute<ChangeEventArgs>(212, "onchange", EventCallback.Factory.CreateBinder(this, __value => WindDirection = __value, WindDirection));
            __builder.SetUpdatesAttributeName("value");
            __builder.OpenElement(213, "option");
            __builder.AddAttribute(214, "value", "north");
            __builder.AddContent(215, "North");
            __builder.CloseElement();
            __builder.AddMarkupContent(216, "\r\n                    ");
            __builder.OpenElement(217, "option");
            __builder.AddAttribute(218, "value", "northeast");
            __builder.AddContent(219, "Northeast");
            __builder.CloseElement();
            __builder.AddMarkupContent(220, "\r\n                    ");
            __builder.OpenElement(221, "option");
            __builder.AddAttribute(222, "value", "east");
            __builder.AddContent(223, "East");
            __builder.CloseElement();
            __builder.AddMarkupContent(224, "\r\n                    ");
            __builder.OpenElement(225, "option");
            __builder.AddAttribute(226, "value", "southeast");
            __builder.AddContent(227, "Southeast");
            __builder.CloseElement();
            __builder.AddMarkupContent(228, "\r\n                    ");
            __builder.OpenElement(229, "option");
            __builder.AddAttribute(230, "value", "south");
            __builder.AddContent(231, "South");
            __builder.CloseElement();
            __builder.AddMarkupContent(232, "\r\n                    ");
            __builder.OpenElement(233, "option");
            __builder.AddAttribute(234, "value", "southwest");
            __builder.AddContent(235, "Southwest");
            __builder.CloseElement();
            __builder.AddMarkupContent(236, "\r\n                    ");
            __builder.OpenElement(237, "option");
            __builder.AddAttribute(238, "value", "west");
            __builder.AddContent(239, "West");
            __builder.CloseElement();
            __builder.AddMarkupContent(240, "\r\n                    ");
            __builder.OpenElement(241, "option");
            __builder.AddAttribute(242, "value", "northwest");
            __builder.AddContent(243, "Northwest");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(244, "\r\n            ");
            __builder.OpenElement(245, "p");
            __builder.AddMarkupContent(246, "\r\n                Deformation: ");
            // Two formats. Below 1 it shows two decimals: raw 57 gives 0.57, shown "0.57x". From 1
            // upward it truncates to one decimal instead of rounding: raw 157 gives 1.57, times 10
            // is 15.7, floored to 15, divided by 10 is 1.5, shown "1.5x". Raw 2000 shows "20.0x".
            __builder.AddContent(247, Deformation < 1 ? $"{Deformation:F2}x" : $"{Math.Floor(Deformation * 10) / 10:F1}x");
            __builder.AddMarkupContent(248, "\r\n                <br>\r\n                ");
            __builder.OpenElement(249, "input");
            __builder.AddAttribute(250, "type", "range");
            __builder.AddAttribute(251, "class", "slider");
            __builder.AddAttribute(252, "min", "0");
            // A raw range of 0 to 2000 in integer steps maps through the division by 100 to 0.00
            // to 20.00 in steps of 0.01.
            __builder.AddAttribute(253, "max", "2000");
            __builder.AddAttribute(254, "step", "1");
            __builder.AddAttribute(255, "value", BindConverter.FormatValue(DeformationRaw));
            // The slider binds the integer DeformationRaw, since Deformation is a computed,
            // read-only double and cannot be the binding target.
            __builder.AddAttribute<ChangeEventArgs>(256, "oninput", EventCallback.Factory.CreateBinder(this, __value => DeformationRaw = __value, DeformationRaw));
            __builder.SetUpdatesAttributeName("value");
            __builder.CloseElement();
            __builder.CloseElement();
            // Closes the header-right div, then the header row.
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(257, "\r\n\r\n    ");
            // The best-lap time is fixed text and does not follow the selected track.
            __builder.AddMarkupContent(258, "<div class=\"track-info\"><p>Best lap on this track: <span class=\"yellow-text\">02:47.724</span></p></div>\r\n\r\n    ");
            // A single tab button with no click handler attached.
            __builder.AddMarkupContent(259, "<div class=\"tabs\"><button class=\"active\">PRACTICE</button></div>");
            // Closes the outer container opened at the top of the method.
            __builder.CloseElement();
        }
        private int Wind { get; set; }
        /// <summary>
        /// Slider position in hundredths of the multiplier; 0 by default, which means 0.00x.
        /// </summary>
        private int DeformationRaw { get; set; }
        /// <summary>
        /// Recomputed on each read with floating-point division, so 150 gives 1.5 where integer
        /// division would give 1.
        /// </summary>
        private double Deformation => DeformationRaw / 100.0;

        /// <summary>
        /// Puts every current setting on one console line. Deformation appears in default double
        /// formatting, so raw 157 prints "1.57x", unlike the page's "1.5x".
        /// </summary>
        private void OnValueChanged()
        {
            Console.WriteLine($"Profile: {SelectedProfile}, Bike: {SelectedBike}, Condition: {Condition}, Track: {SelectedTrack}, Temperature: {Temperature}°C, Wind: {Wind} km/h, Wind Direction: {WindDirection}, Deformation: {Deformation}x");
        }

        /// <summary>
        /// Set by the framework's dependency injection when the component is created.
        /// </summary>
        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        /// <summary>
        /// Each default matches one option value in its select, so a choice shows on the first
        /// render; the bike and track defaults exist as keys in the name dictionaries.
        /// </summary>
        private string SelectedProfile { get; set; } = "player1";
        private string Condition { get; set; } = "clear";
        private string SelectedTrack { get; set; } = "motocross-green";
        private string SelectedBike { get; set; } = "motocross-yamaha";
        /// <summary>
        /// Starts at 10°C, the slider minimum, which displays as 50.0°F.
        /// </summary>
        private int Temperature { get; set; } = 10;
        private string WindDirection { get; set; } = "north";

        // Dictionaries for track and bike names and images
        private Dictionary<string, string> TrackNames { get; set; } = new Dictionary<string, string>
        {
            {"motocross-green", "Green Hills"},
            {"motocross-dusty", "Dusty Trails"},
            {"motocross-muddy", "Muddy Valley"},
            {"supermoto-urban", "Urban Circuit"},
            {"supermoto-speedway", "Speedway Arena"},
            {"supermoto-tight", "Tight Corners"},
            {"enduro-forest", "Forest Path"},
            {"enduro-mountain", "Mountain Ridge"},
            {"enduro-desert", "Desert Sands"},
            {"supercross-stadium", "Stadium Jump"},
            {"supercross-indoor", "Indoor Arena"},
            {"supercross-extreme", "Extreme Ramps"}
        };

        /// <summary>
        /// Display names keyed by the bike select's option values. This dictionary and BikeImages
        /// must hold the same twelve keys, because the header indexes both with SelectedBike;
        /// TrackNames does the same for SelectedTrack.
        /// </summary>
        private Dictionary<string, string> BikeNames { get; set; } = new Dictionary<string, string>
        {
            {"motocross-yamaha", "Yamaha YZ250F"},
            {"motocross-kawasaki", "Kawasaki KX450"},
            {"motocross-honda", "Honda CRF250R"},
            {"supermoto-ktm", "KTM 450 SMR"},
            {"supermoto-husqvarna", "Husqvarna FS 450"},
            {"supermoto-aprilia", "Aprilia SXV 550"},
            {"enduro-beta", "Beta RR 300"},
            {"enduro-sherco", "Sherco 300 SEF"},
            {"enduro-gasgas", "GasGas EC 350F"},
            {"supercross-suzuki", "Suzuki RM-Z450"},
            {"supercross-ktm-sx", "KTM 450 SX-F"},
            {"supercross-yamaha-sx", "Yamaha YZ450F"}
        };
        /// <summary>
        /// Image URL per bike key, used as the header img source. Each entry is an absolute URL, so
        /// the browser loads the matching one whenever the selection changes.
        /// </summary>
        private Dictionary<string, string> BikeImages { get; set; } = new Dictionary<string, string>
        {
            {"motocross-yamaha", "https://via.placeholder.com/200x100?text=Yamaha+YZ250F"},
            {"motocross-kawasaki", "https://via.placeholder.com/200x100?text=Kawasaki+KX450"},
            {"motocross-honda", "https://via.placeholder.com/200x100?text=Honda+CRF250R"},
            {"supermoto-ktm", "https://via.placeholder.com/200x100?text=KTM+450+SMR"},
            {"supermoto-husqvarna", "https://via.placeholder.com/200x100?text=Husqvarna+FS+450"},
            {"supermoto-aprilia", "https://via.placeholder.com/200x100?text=Aprilia+SXV+550"},
            {"enduro-beta", "https://via.placeholder.com/200x100?text=Beta+RR+300"},
            {"enduro-sherco", "https://via.placeholder.com/200x100?text=Sherco+300+SEF"},
            {"enduro-gasgas", "https://via.placeholder.com/200x100?text=GasGas+EC+350F"},
            {"supercross-suzuki", "https://via.placeholder.com/200x100?text=Suzuki+RM-Z450"},
            {"supercross-ktm-sx", "https://cdn.example/MxBikesLauncher/UpcomingPatch/ktm450sx.png"},
            {"supercross-yamaha-sx", "https://via.placeholder.com/200x100?text=Yamaha+YZ450F"}
        };
    }
}
