/*
 * Builds two fixed colour tables once, when the type is first used. BaseColors holds five accent
 * colours in slots 1 to 5. Shades has 53 entries: two fixed colours, then the five accents in a
 * shuffled order, then colours generated from a fixed integer table, so every run gives the same
 * palette.
 */
using System.Drawing;
using FenviNia;

namespace App.Invoicing
{
    static class ColorPalette
    {
        private   static Color[] createColorsButton()
        {
            Color[] colours = new Color[6];

            colours[1] = Color.FromArgb(209, 156, 07);
            colours[2] = Color.FromArgb(102, 045, 145);
            colours[3] = Color.FromArgb(041, 171, 226);
            colours[4] = Color.FromArgb(140, 198,063);
            colours[5] = Color.FromArgb(241, 090, 036);

            return colours;
        }
        private   static Color[] createColors()
        {
            Color[] colours = new Color[53];

            colours[0] = Color.LightBlue;
            colours[1] = Color.White;
            int COLOR_SPACE = 0;
            colours[2] = BaseColors[1];
            colours[3] = BaseColors[4];
            colours[4] = BaseColors[3];
            colours[5] = BaseColors[5];
            colours[6] = BaseColors[2];
     
            int[] RAND =new int[]{28,76,9,50,24,
69,96,36,88,76,
68,31,25,82,71,
71,87,11,55,61,
49,83,84,99,91,
54,61,45,92,84,
13,50,10,88,37,
6,95,18,0,81,
66,32,85,25,85,
84,73,28,30,11,
92,28,60,44,17,
45,91,10,58,69,
8,50,43,4,63,
17,21,37,44,64,
76,68,11,74,94,
16,98,59,13,7,
81,32,15,80,92,
85,90,65,71,92,
15,85,60,30,73,
16,89,81,61,68,
63,36,84,65,35,
23,16,86,50,0,
47,31,96,51,88,
76,35,63,11,78,
27,55,66,0,47,
31,96,51,88,76,
82,71,71,87,11,
55,61,49,83,96,
36,88,76,68,31,
25,82,71,71,87,
11,59,13,7,81,
32,15,80,92,85,
90,65,71,92,15,
85,60,30,73,16,
89,81};

            // Each k from 7 to 52 takes the next three table entries, 138 in all. kk = k − 6
            // decides the result: channel kk % 3 gets +100, the next channel gets +140 when kk/3
            // is odd, and the brightness ta is 220 or 150, minus 25 for each full 12 of kk. For k
            // = 52, kk = 46: channel 1 gets +100, channel 2 gets +140, and ta = 150 − 3·25 = 75.
            for (int k = 0+7; k <=52; k++)
            {
                int kk = k - 5;
                kk--;

                int[] RGB = new int[]{0,0,0};

                for( int i=0; i < 3 ; i++)
                {

                        COLOR_SPACE++;
                        RGB[i] =RAND[COLOR_SPACE-1];
                }

                int iC = (kk)%3;
                
                RGB[iC]+=100;

                if ((kk/3)%2 ==1)
                {
                    RGB[(iC+1)%3]+=140;
                }

                int i1;
                for (i1=0; i1 <3;i1++)
                {
                    RGB[i1] = RGB[i1]*RGB[i1];

                }

                int max = AppHelpers.GetMaxOrNegativeOne(RGB);

                int ta = (kk / 6) % 2 == 1 ? 150 : 220;

                ta -= kk / 12 * 25;

                // Integer scaling maps the largest squared channel to ta and the other channels in
                // proportion, so each final component, 30 plus a value from 0 to ta, stays within
                // 30..250.
                for (int i = 0; i < 3; i++)
                {
                    RGB[i] = (RGB[i] * ta / max);
                }
                // The channels are passed in reverse, so RGB[2] becomes red and RGB[0] becomes
                // blue.
                colours[k] = Color.FromArgb(30+RGB[2], 30+RGB[1], 30+RGB[0]);
            }

            return colours;
        }

        /// <summary>
        /// BaseColors must stay declared above Shades. Static initializers run in textual order,
        /// and createColors reads BaseColors, which would still be null if the two were swapped.
        /// </summary>
        internal static Color[] BaseColors = createColorsButton();
        internal static Color[] Shades = createColors();

    }
}
