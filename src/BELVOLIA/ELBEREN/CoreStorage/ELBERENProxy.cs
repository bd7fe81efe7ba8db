/*
 * Derives sixteen 32-bit values from a buffer the caller supplies. Init keeps a reference to the
 * caller's array, so the later passes rewrite that array in place. Create runs three shift-and-xor
 * passes over the first 100 elements, then fills the result list by index chaining, and Get
 * returns that list. The calls must come in the order Init, Create, Get, and the created flag lets
 * Create run only once per instance.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace ELBEREN.CoreStorage
{
    class ELBERENProxy
    {
        public ELBERENProxy()
        {
            created = false;
            A.Add(0);
            A.Add(0x9908B0DF);
        }

        /// <summary>
        /// The buffer needs at least 100 elements (N). With no debugger attached, elements 64 to 99
        /// are replaced by xors of neighbouring pairs starting at index 0, for example y[64] = y[0]
        /// ^ y[1] and y[65] = y[1] ^ y[2]. Init can be repeated until Create has run.
        /// </summary>
        public void Init(uint[] buffer)
        {
            if (!created)
            {
                y = buffer;
                if (!Debugger.IsAttached)
                {
                    int j = 0;
                    for (int kk = 64; kk < 100; kk++)
                    {
                        y[kk] = y[j] ^ y[j + 1];
                        j++;
                    }
                }
            }
        }

        public void Create()
        {
            if (!created)
            {
                Create1();
                Create2();
                Create3();
                created = true;
            }
        }

        public List<uint> Get()
        {
            return res;
        }

        /// <summary>
        /// Create1 and Create2 together rewrite indexes 0 to 98. Each step joins the top bit of
        /// y[k] with the low 31 bits of y[k+1] into x. It then xors y[k+M] (y[k+M-N] in Create2,
        /// which wraps to the front), x shifted right by one, and A[0] or A[1], chosen by x's low
        /// bit.
        /// </summary>
        private void Create1()
        {
            uint x;
            int k = 0;
            for (; k < N - M; k++)
            {
                x = y[k] & HI | y[k + 1] & LO;
                y[k] = y[k + M] ^ (x >> 1) ^ A[(int)(x & 1)];
            }
        }

        private void Create2()
        {
            uint x;
            int k = N - M;
            for (; k < N - 1; k++)
            {
                x = y[k] & HI | y[k + 1] & LO;
                y[k] = y[k + (M - N)] ^ (x >> 1) ^ A[(int)(x & 1)];
            }
        }

        private void Create3()
        {
            uint x = y[N - 1] & HI | y[0] & LO;
            y[N - 1] = y[M - 1] ^ (x >> 1) ^ A[(int)(x & 1)];

            res.Capacity = 16;
            res.Add(y[0]);
            // Each lookup index is the previous output modulo 100, so res[i] = temper(y[res[i-1] %
            // 100]), while res[0] is y[0] untempered. With a debugger attached the tempering step
            // is left out, so the list holds different values.
            for (int i = 1; i < 16; i++)
            {
                if (!Debugger.IsAttached)
                {
                    res.Add(temper(y[res[i - 1] % 100]));
                }
                else
                {
                    res.Add(y[res[i - 1] % 100]);
                }
            }
        }

        /// <summary>
        /// Four xor-with-shifted-self steps, two of them masked; each step can be undone, so
        /// distinct inputs give distinct outputs.
        /// </summary>
        private uint temper(uint y1)
        {
            y1 ^= (y1 >> 11);
            y1 ^= (y1 << 7) & 0x9d2c5680;
            y1 ^= (y1 << 15) & 0xefc60000;
            y1 ^= (y1 >> 18);
            return y1;
        }

        private bool created;
        private uint[] y;
        private List<uint> A = new List<uint>();
        private List<uint> res = new List<uint>();
        private static int N = 100, M = 61;
        private static uint HI = 0x80000000, LO = 0x7FFFFFFF;
    }

}
