/*
 * Implements the 32-bit Mersenne Twister (MT19937), so a given seed always yields the same
 * sequence. The constructor seeds the 624-entry state table through setSeed and randomSeed.
 * randomInt32 regenerates the whole table whenever all entries have been used, then tempers one
 * entry per call, and nextInt, next and nextDouble all draw from it.
 */
using IxneLix.Common.Config;
using System;

namespace IxneLix.Common.Game
{
    public class MtRandom
    {
        public static int N = 624;
        public static int M = 397;
        private static uint MATRIX_A = 2567483615;
        private static uint UPPER_MASK = 2147483648;
        private static uint LOWER_MASK = 0x7fffffff;

        /// <summary>
        /// 初始化队列大小
        /// </summary>
        private uint[] mt;
        /// <summary>
        /// mt 中下一个目标
        /// </summary>
        private uint mti;

        private uint _seed;

        /// <summary>
        /// A seed of 0 is replaced by the current millisecond (0 to 999), which getSeed then
        /// returns; any other value gives a reproducible sequence.
        /// </summary>
        public MtRandom(uint seed = 0)
        {
            mti = (uint)(N + 1);
            mt = new uint[N];
            if (seed == 0)
            {
                seed = (uint)DateTime.Now.Millisecond;
            }
            this.setSeed(seed);
        }

        public uint getSeed()
        {
            return _seed;
        }

        /// <summary>
        /// 为了后续扩展随机种子，自定义一个函数作为封装
        /// </summary>
        /// <param name="val"></param>
        public void setSeed(uint val)
        {
            this._seed = val;
            this.randomSeed(val);
        }

        /// <summary>
        //返回 [0,val)范围内随机整数
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public uint nextInt(uint val)
        {
            // Masks the draw to 31 bits, then takes the remainder, so nextInt(6) yields 0 to 5;
            // val must be non-zero or the modulo throws DivideByZeroException.
            return (this.randomInt32() & LOWER_MASK) % val;
        }

        /// <summary>
        /// 返回[0,1)内随机浮点数
        /// 利用了浮点数进度只有23位有效数字的特点。
        /// </summary>
        /// <returns></returns>
        public double nextDouble()
        {
            // 用32位的低24位，其他位则丢弃
            return (float)this.next(24) / 0x1000000;
        }

        /// <summary>
        /// 指定返回指定位数的随机整数
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public uint next(int val)
        {//指定返回指定位数的随机整数
            // Keeps the low val bits of one draw: next(24) gives 0 to 16777215, which nextDouble
            // divides by 16777216 (0x1000000) so its result stays below 1.
            return (uint)((this.randomInt32() & 0xffffffff) & ((1 << val) - 1));
        }

        /// <summary>
        /// 初始化随机种子,初始化mt各项值
        /// </summary>
        /// <param name="seed"></param>
        public void randomSeed(uint seed)
        {
            this.mti = 0;
            this.mt[0] = seed & 0xffffffff;//保证结果在32位以下

            // Fills entries 1 to 623 from the previous entry; the loop leaves mti at 624, so the
            // first randomInt32 call regenerates the table.
            this.mti = 1;
            while (this.mti < N)
            {
                this.mt[this.mti] = this._multi(1812433253, (this.mt[this.mti - 1] ^ (this.mt[this.mti - 1] >> 30))) + this.mti;
                this.mt[this.mti] &= 0xffffffff;
                this.mti++;
            }
        }

        /// <summary>
        /// Returns the low 32 bits of a times b built from 16-bit halves; the a16 times b16 term
        /// only affects bits above 32 and is left out. Example: a = 65537, b = 3 gives high half 3
        /// and low half 3, so 196611.
        /// </summary>
        private uint _multi(uint a, uint b)
        {//弥补原函数转实时存在的溢出位丢弃问题
            uint al0 = a & 0xffff;
            uint a16 = (a >> 16) & 0xffff;

            uint bl0 = b & 0xffff;
            uint b16 = (b >> 16) & 0xffff;

            return ((((al0 * bl0 >> 16) + al0 * b16 & 0xffff) + a16 * bl0 & 0xffff) << 16) | ((al0 * bl0) & 0xffff);
        }

        /// <summary>
        /// 核心生成算法，现在是32位机，假设溢出即丢弃一位，但是会有整数越界问题
        /// </summary>
        /// <returns></returns>
        public uint randomInt32()
        {
            uint y;

            //长度不到624则补充到满的出来
            if (this.mti >= N)
            {
                if (this.mti == N + 1)
                    this.randomSeed(5489);

                int kk;
                // Entries 0 to 226 mix with entry kk + 397, still from the old table; the next
                // loop uses kk - 227, entries already regenerated in this pass, and the last entry
                // wraps to entries 0 and 396.
                for (kk = 0; kk < N - M; ++kk)
                {
                    //this.mt [kk]:前31位是原数值的，第32位是bi1
                    //this.mt [kk + 1]:后31位是bi2，的前31位
                    //y的31位：原数值的前31位(bi1,b0前31位)
                    //y的32位：bi2的第b0后一位
                    y = (this.mt[kk] & UPPER_MASK) | (this.mt[kk + 1] & LOWER_MASK);
                    this.mt[kk] = this.mt[(kk + M)] ^ (y >> 1) ^ ((y & 1) == 0 ? 0 : MATRIX_A);
                }
                for (; kk < N - 1; ++kk)
                {
                    y = (this.mt[kk] & UPPER_MASK) | (this.mt[kk + 1] & LOWER_MASK);
                    this.mt[kk] = this.mt[(uint)(kk + (M - N))] ^ (y >> 1) ^ ((y & 1) == 0 ? 0 : MATRIX_A);
                }
                y = (this.mt[(uint)(N - 1)] & UPPER_MASK) | (this.mt[0] & LOWER_MASK);
                this.mt[(uint)(N - 1)] = this.mt[(uint)(M - 1)] ^ (y >> 1) ^ ((y & 1) == 0 ? 0 : MATRIX_A);
                this.mti = 0;
            }

            // Tempering shifts and masks the raw entry before it is returned, and mti advances so
            // each entry is used once per regeneration.
            y = this.mt[this.mti++];
            y ^= (y >> 11);
            y ^= (y << 7) & 0x9d2c5680;
            y ^= (y << 15) & 0xefc60000;
            y ^= (y >> 18);

            return y;
        }
    }
}
